/*
 * Renders each master-data list page, adds a row through the grid form, edits it, and reads the
 * record back through its controller. Rows saved from a page carry the signed-in tester as
 * mutierer and come back active. The saved row is then selected, and its text starts with its ID.
 * The Zeiten tests also cover the reihenfolge numbering, a second grid page, and adding a row
 * while a filter hides it.
 */
using BlazorApp.Controller;
using BlazorApp.Pages.Admin.Beruf;
using BlazorApp.Pages.Admin.KlassenTyp;
using BlazorApp.Pages.Admin.Optionen;
using BlazorApp.Pages.Admin.Schulhaus;
using BlazorApp.Pages.Admin.Zeiten;
using Bunit;
using Xunit;

namespace BlazorApp.Tests
{
    /// <summary>
    /// The master-data lists store Add and Edit, and the grid selects the saved row.
    /// </summary>
    public class StammdatenTests : Seitentest
    {
        [Fact]
        public void Beruf_Add_und_Edit_werden_gespeichert()
        {
            var seite = Render<BerufListe>();

            // lehrjahre and klasseNr are given as ints, reach the inputs as text, and are stored
            // as 3 and 2.
            Erfassen(seite, "Add", ("bezeichnung", "Koch"), ("lehrjahre", 3), ("anmerkung", "EFZ"), ("beschreibung", "Küche"), ("klasseNr", 2));

            var beruf = BerufController.GetAllData().Single(b => b.bezeichnung == "Koch");
            // aktiv is true and erstellt_am is set even though the form did not fill them.
            Assert.Equal(("tester", true, 3, 2), (beruf.mutierer, beruf.aktiv.Value, beruf.lehrjahre.Value, beruf.klasseNr.Value));
            Assert.NotNull(beruf.erstellt_am);
            // The selected row's text starts with the new ID, so the grid has selected the saved
            // row.
            Assert.StartsWith(beruf.ID.ToString(), seite.Find("tr.selected").TextContent.Trim());

            Erfassen(seite, "Edit", ("anmerkung", "EBA"));
            Assert.Equal("EBA", BerufController.GetByID(beruf.ID).Single().anmerkung);
        }

        [Fact]
        public void Klassentyp_Add_und_Edit_werden_gespeichert()
        {
            var seite = Render<KlassentypList>();

            Erfassen(seite, "Add", ("bezeichnung", "Realschule"), ("mandantID", 4));
            var typ = KlassentypController.GetAllData().Single(k => k.bezeichnung == "Realschule");
            Assert.Equal(("tester", true, 4), (typ.mutierer, typ.aktiv.Value, typ.mandantID.Value));
            Assert.StartsWith(typ.ID.ToString(), seite.Find("tr.selected").TextContent.Trim());

            // A bool goes to Change as a checkbox state, and unchecking aktiv stores false.
            Erfassen(seite, "Edit", ("aktiv", false));
            Assert.False(KlassentypController.GetByID(typ.ID).Single().aktiv);
        }

        [Fact]
        public void Optionen_Add_und_Edit_werden_gespeichert()
        {
            var seite = Render<OptionenList>();

            // This field is named with a capital B, Bezeichnung, matching its column.
            Erfassen(seite, "Add", ("Bezeichnung", "Anmeldeschluss"), ("inhalt", "31.3."));
            var option = OptionenController.GetAllData().Single(o => o.Bezeichnung == "Anmeldeschluss");
            Assert.Equal(("tester", "31.3."), (option.mutierer, option.inhalt));
            Assert.StartsWith(option.ID.ToString(), seite.Find("tr.selected").TextContent.Trim());

            Erfassen(seite, "Edit", ("inhalt", "30.4."));
            Assert.Equal("30.4.", OptionenController.GetByID(option.ID).Single().inhalt);
        }

        [Fact]
        public void Schulhaus_Add_und_Edit_werden_gespeichert()
        {
            var seite = Render<SchulhausList>();

            Erfassen(seite, "Add", ("bezeichnung", "Rietli"), ("strasse", "Gasse 2"), ("plz", "9000"), ("ort", "St. Gallen"), ("telefon", "071"));
            var haus = SchulhausController.GetAllData().Single(h => h.bezeichnung == "Rietli");
            Assert.Equal(("tester", "9000", "St. Gallen"), (haus.mutierer, haus.plz, haus.ort));
            Assert.StartsWith(haus.ID.ToString(), seite.Find("tr.selected").TextContent.Trim());

            Erfassen(seite, "Edit", ("telefon", "071 222"));
            Assert.Equal("071 222", SchulhausController.GetAllData().Single(h => h.ID == haus.ID).telefon);
        }

        [Fact]
        public void Zeiten_werden_gespeichert_und_in_der_Ansicht_nummeriert()
        {
            var seite = Render<Zeitenlist>();

            // Vormittag is entered with reihenfolge 7. Once Abend is added, Abend is stored as 1
            // and Vormittag as 2, so the 7 is not kept.
            Erfassen(seite, "Add", ("bezeichnung", "Vormittag"), ("beschreibung", "8-12"), ("reihenfolge", 7));
            Erfassen(seite, "Add", ("bezeichnung", "Abend"), ("beschreibung", "18-20"));
            // No row is clicked here. The edit lands on Abend, the row selected after the last
            // save.
            Erfassen(seite, "Edit", ("beschreibung", "18-21"));

            // The new row stands at the top of the view, so the refresh after each save numbers it 1.
            var zeiten = ZeitenController.GetAllData();
            var abend = zeiten.Single(z => z.bezeichnung == "Abend");
            Assert.Equal(("18-21", 1, true, "tester"), (abend.beschreibung, abend.reihenfolge.Value, abend.oeffentlich.Value, abend.mutierer));
            Assert.Equal(2, zeiten.Single(z => z.bezeichnung == "Vormittag").reihenfolge);
        }

        [Fact]
        public void Zeiten_nummeriert_Seite_zwei_weiter_und_sucht_eine_ausgefilterte_Zeile_nicht_endlos()
        {
            // Thirteen rows, so the list needs a second page.
            for (int i = 1; i <= 13; i++)
            {
                ZeitenController.POST(new BWPMModels.Zeiten { bezeichnung = "Block " + i, aktiv = true, mutierer = "block", mutiert_am = DateTime.Now });
            }
            var seite = Render<Zeitenlist>();

            // Goes to page 2, takes the first row's ID from its first cell and edits that row. Its
            // reihenfolge must then be above 12, because the numbering continues from page one.
            Knopf(seite, "2");
            seite.Find("tbody tr").Click();
            string gewaehlt = seite.Find("tbody tr td").TextContent.Trim();
            Erfassen(seite, "Edit", ("beschreibung", "zweite Seite"));
            Assert.True(ZeitenController.GetAllData().Single(z => z.ID.ToString() == gewaehlt).reihenfolge > 12);

            // The filter text matches no row, so the new row is filtered out. The add runs on
            // another thread and must finish within 10 seconds, and it must be stored exactly
            // once.
            seite.Find("[name=filter_bezeichnung]").Input("zzqq");
            Assert.True(Task.Run(() => Erfassen(seite, "Add", ("bezeichnung", "Ausgefiltert"))).Wait(TimeSpan.FromSeconds(10)));
            Assert.Single(ZeitenController.GetAllData(), z => z.bezeichnung == "Ausgefiltert");
        }
    }
}
