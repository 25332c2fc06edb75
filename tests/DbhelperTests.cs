/*
 * Checks, without rendering, the data-layer rules the list pages depend on. These are T-SQL to
 * MariaDB translation, repeated reads of ParameterHelper's connection string, DataTable to model
 * mapping, and the ID that POST returns.
 */
using System.Data;
using BlazorApp.Controller;
using BlazorApp.Helper;
using BWPMModels;
using Xunit;

namespace BlazorApp.Tests
{
    /// <summary>
    /// The rules the lists rest on: dbhelper's SQL forms and mapping, POST's new ID.
    /// </summary>
    public class DbhelperTests
    {
        public DbhelperTests()
        {
            TestDatenbank.Anlegen();
        }

        /// <summary>
        /// TOP n is dropped at the front and becomes a trailing limit n. Bracketed names become
        /// backticked. Text inside single quotes stays as written, brackets and TOP included. Case
        /// is kept apart from the TOP keyword.
        /// </summary>
        [Theory]
        [InlineData("Select top 1 * from [Beruf] where id=-1", "select * from `Beruf` where id=-1 limit 1")]
        [InlineData("select TOP 10 name from Firma\r\norder by mutiert_am desc", "select name from Firma\r\norder by mutiert_am desc limit 10")]
        [InlineData("Select * from Beruf where mutierer='[a] top 1'", "Select * from Beruf where mutierer='[a] top 1'")]
        [InlineData("delete from [Anrede] where id=3", "delete from `Anrede` where id=3")]
        public void TSql_wird_zu_MariaDb(string tsql, string mariadb)
        {
            Assert.Equal(mariadb, dbhelper.MariaDbSql(tsql));
        }

        [Fact]
        public void POST_gibt_die_neue_ID_auch_beim_zweiten_Speichern_desselben_Mutierers()
        {
            // Two inserts with the same mutierer must each return their own ID, and each ID must
            // read back the name saved with it.
            int erste = BerufController.POST(new Beruf { bezeichnung = "Maurer", mutierer = "zweimal", mutiert_am = DateTime.Now });
            int zweite = BerufController.POST(new Beruf { bezeichnung = "Maler", mutierer = "zweimal", mutiert_am = DateTime.Now });

            Assert.Equal("Maurer", BerufController.GetByID(erste).Single().bezeichnung);
            Assert.Equal("Maler", BerufController.GetByID(zweite).Single().bezeichnung);
        }

        [Fact]
        public void ParameterHelper_liest_die_Verbindung_beliebig_oft()
        {
            // Three hundred reads in a row must all return the test connection.
            for (int i = 0; i < 300; i++)
            {
                Assert.Contains("Database=bwpm_test", new ParameterHelper().GetConnString("BWPMConnection"));
            }
        }

        [Fact]
        public void ConvertDataTable_liest_NULL_als_null_und_Spalten_in_jeder_Schreibweise()
        {
            // The column names differ in case from the model, and lehrjahre is a long column for
            // an int property. The second row is DBNull throughout.
            DataTable tabelle = new DataTable();
            tabelle.Columns.Add("id", typeof(int));
            tabelle.Columns.Add("BEZEICHNUNG", typeof(string));
            tabelle.Columns.Add("lehrjahre", typeof(long));
            tabelle.Columns.Add("aktiv", typeof(bool));
            tabelle.Columns.Add("mutiert_am", typeof(DateTime));
            tabelle.Rows.Add(7, "Koch", 3L, true, new DateTime(2026, 1, 2));
            tabelle.Rows.Add(8, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);

            List<Beruf> berufe = new dbhelper().ConvertDataTable<Beruf>(tabelle);

            Assert.Equal((7, "Koch", 3, true, new DateTime(2026, 1, 2)), (berufe[0].ID, berufe[0].bezeichnung, berufe[0].lehrjahre.Value, berufe[0].aktiv.Value, berufe[0].mutiert_am.Value));
            // Every DBNull must map to null, for the string and for the nullable properties alike.
            Assert.Equal((8, null, null, null, null), (berufe[1].ID, berufe[1].bezeichnung, berufe[1].lehrjahre, berufe[1].aktiv, berufe[1].mutiert_am));
        }
    }
}
