/*
 * Carries one user row by property name, and ConvertDataTable matches columns to these names in
 * any case.
 */
namespace BWPMModels
{
    /// <summary>
    /// Row of the table AspNetUsers.
    /// </summary>
    public class AspNetUsers
    {
        public string Id { get; set; }
        public string UserName { get; set; }
        public string NormalizedUserName { get; set; }
        public string Email { get; set; }
        public string NormalizedEmail { get; set; }
        /// <summary>
        /// The bool and int properties are not nullable, so ConvertDataTable skips a NULL column
        /// for them and they keep false or 0.
        /// </summary>
        public bool EmailConfirmed { get; set; }
        public string PasswordHash { get; set; }
        public string SecurityStamp { get; set; }
        public string ConcurrencyStamp { get; set; }
        public string PhoneNumber { get; set; }
        public bool PhoneNumberConfirmed { get; set; }
        public bool TwoFactorEnabled { get; set; }
        public bool LockoutEnabled { get; set; }
        public int AccessFailedCount { get; set; }
    }
}
