namespace BWPMModels
{
    /// <summary>
    /// Row of the table AspNetRoles.
    /// </summary>
    public class AspNetRoles
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string NormalizedName { get; set; }
        public string ConcurrencyStamp { get; set; }
    }
}
