using System.IO;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace BlazorApp.Data
{
    /// <summary>
    /// Identity's tables on the database of ConnectionStrings:BWPMConnection.
    /// </summary>
    public class ApplicationDbContext : IdentityDbContext
    {
        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : base(options)
        {
        }

        /// <summary>
        /// Makes the Identity tables when they are missing, then the application's tables, view
        /// and roles from schema.sql.
        /// </summary>
        public void Anlegen()
        {
            Database.EnsureCreated();
            Database.ExecuteSqlRaw(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "schema.sql")));
        }
    }
}
