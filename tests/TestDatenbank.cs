using BlazorApp.Data;
using BlazorApp.Helper;
using Microsoft.EntityFrameworkCore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BlazorApp.Tests
{
    /// <summary>
    /// Makes the test database bwpm_test anew, once per run, the way the program makes its own.
    /// </summary>
    public static class TestDatenbank
    {
        private static readonly Lazy<bool> angelegt = new Lazy<bool>(() =>
        {
            string connection = new ParameterHelper().GetConnString("BWPMConnection");
            var options = new DbContextOptionsBuilder<ApplicationDbContext>().UseMySql(connection, ServerVersion.AutoDetect(connection)).Options;
            using var db = new ApplicationDbContext(options);
            db.Database.EnsureDeleted();
            db.Anlegen();
            return true;
        });

        public static void Anlegen() => _ = angelegt.Value;
    }
}
