namespace BWPMModels
{
    /// <summary>
    /// Row of the table AspNetUserRoles.
    /// </summary>
    public class AspNetUserRoles
    {
        public string UserId { get; set; }
        public string RoleId { get; set; }
    }
}
