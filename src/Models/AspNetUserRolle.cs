namespace BWPMModels
{
    /// <summary>
    /// Row of the view AspNetUserRolle: a user with the RoleId of its AspNetUserRoles row.
    /// </summary>
    public class AspNetUserRolle : AspNetUsers
    {
        public string RoleId { get; set; }
    }
}
