/*
 * Renders the company pages for Firma users and checks what they load, save and hide. FirmaVon
 * signs a user in and names the company that GetByUserID gives that user, so each test works on
 * its own company. Angebotsseite stocks active master data and two contacts, then waits for the
 * offer page's late load. Waehlen picks entries from its list boxes. The last tests check the
 * route guard on the Test page, and that GetByUserID creates only one company per user.
 */
using BlazorApp.Controller;
using BlazorApp.Pages.Company;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using BWPMModels;
using Xunit;

namespace BlazorApp.Tests
{
    /// <summary>
    /// The company area for a Firma user, and the rules it rests on.
    /// </summary>
    public class FirmaTests : Seitentest
    {
        /// <summary>
        /// The user is signed in first so that a later render finds this company. Single requires
        /// exactly one company per user.
        /// </summary>
        private Firma FirmaVon(string userid, string name)
        {
            Anmeldung.SetAuthorized(userid);
            Firma firma = FirmaController.GetByUserID(userid).Single();
            firma.nameZ1 = name;
            FirmaController.PUT(firma);
            return firma;
        }

        [Fact]
        public void Company_zeigt_gespeicherte_Werte_speichert_und_meldet_leeren_Namen()
        {
            Firma firma = FirmaVon("firma-beck", "Beck AG");
            var seite = Render<Company>();

            // Waits because the stored values reach the form only after the first render.
            seite.WaitForAssertion(() => Assert.Equal("Beck AG", seite.Find("#namez1").GetAttribute("value")));
            seite.Find("#ort").Change("Chur");
            seite.Find("form").Submit();
            Assert.Equal("Chur", FirmaController.GetByID(firma.ID).Single().ort);

            // An empty first name line must open the incomplete-form dialog and leave the stored
            // name unchanged.
            seite.Find("#namez1").Change("");
            seite.Find("form").Submit();
            Assert.Contains("Formmular unvollständig", seite.Find("[role=dialog]").TextContent);
            Assert.Equal("Beck AG", FirmaController.GetByID(firma.ID).Single().nameZ1);
        }

        [Fact]
        public void CompanyContact_zeigt_aktive_Kontakte_und_speichert_Add_und_Edit()
        {
            Firma firma = FirmaVon("firma-kern", "Kern AG");
            // There is one inactive and one active contact, and the grid must list only the active
            // one.
            AnsprechpartnerController.POST(new Ansprechpartner { FirmaID = firma.ID, name = "Alt", aktiv = false, mutierer = "firma-kern", mutiert_am = DateTime.Now });
            AnsprechpartnerController.POST(new Ansprechpartner { FirmaID = firma.ID, name = "Brun", aktiv = true, mutierer = "firma-kern", mutiert_am = DateTime.Now });
            var seite = Render<CompanyContact>();

            seite.WaitForAssertion(() => Assert.Single(seite.FindAll("tbody tr")));
            Assert.Contains("Brun", seite.Find("tbody tr").TextContent);

            Erfassen(seite, "Add", ("name", "Caflisch"), ("vorname", "Gian"));
            Ansprechpartner neu = AnsprechpartnerController.GetByFirmaID(firma.ID).Single(a => a.name == "Caflisch");
            // The added contact is stored as active, with the signed-in user as mutierer, and the
            // grid then shows two rows.
            Assert.Equal((true, "firma-kern"), (neu.aktiv.Value, neu.mutierer));
            Assert.Equal(2, seite.FindAll("tbody tr").Count);

            Erfassen(seite, "Edit", ("tel", "081 123"));
            Assert.Equal("081 123", AnsprechpartnerController.GetByID(neu.ID).Single().tel);
        }

        /// <summary>
        /// Adds one active Beruf, Zeiten and Klassentyp plus two contacts for the company. It then
        /// renders the offer page and returns it once the first select holds its 50 options.
        /// </summary>
        private IRenderedComponent<Berufsangebot> Angebotsseite(Firma firma)
        {
            BerufController.POST(new Beruf { bezeichnung = "Schreiner", aktiv = true, mutierer = "angebot", mutiert_am = DateTime.Now });
            ZeitenController.POST(new Zeiten { bezeichnung = "Montag", aktiv = true, mutierer = "angebot", mutiert_am = DateTime.Now });
            KlassentypController.POST(new Klassentyp { bezeichnung = "Werkklasse", aktiv = true, mutierer = "angebot", mutiert_am = DateTime.Now });
            AnsprechpartnerController.POST(new Ansprechpartner { FirmaID = firma.ID, name = "Decurtins", aktiv = true, mutierer = "angebot", mutiert_am = DateTime.Now });
            AnsprechpartnerController.POST(new Ansprechpartner { FirmaID = firma.ID, name = "Sialm", aktiv = true, mutierer = "angebot", mutiert_am = DateTime.Now });
            var seite = Render<Berufsangebot>();
            // The page loads in its first OnAfterRenderAsync; the places 1 to 50 come last.
            seite.WaitForAssertion(() => Assert.Equal(50, seite.FindAll("select")[0].QuerySelectorAll("option").Length), TimeSpan.FromSeconds(5));
            return seite;
        }

        private static void Waehlen(IRenderedComponent<Berufsangebot> seite, string text)
        {
            // Clicks, on the renderer's dispatcher, the first list-box option whose text equals
            // text, and blocks until the click is done.
            seite.InvokeAsync(() => seite.FindAll("li[role=option]").First(o => o.TextContent == text).Click()).Wait();
        }

        [Fact]
        public void Berufsangebot_fuegt_ein_aendert_und_loescht_ein_Angebot()
        {
            Firma fremde = FirmaVon("firma-fremd", "Fremd AG");
            // An offer belonging to another company, which this page must not show even when
            // session storage names that company.
            FirmaberufController.POST(new Firmaberuf { firmaID = fremde.ID, anzahl = 9, bemerkung = "Fremdes Angebot", aktiv = true, mutierer = "firma-fremd", mutiert_am = DateTime.Now });
            // The browser's session storage names the other firm.
            JSInterop.Setup<string>("sessionStorage.getItem", "FirmaID").SetResult("\"" + fremde.ID + "\"");
            Firma firma = FirmaVon("firma-caduff", "Caduff AG");
            var seite = Angebotsseite(firma);
            Assert.DoesNotContain("Fremdes Angebot", seite.Markup);

            // Inserting with no Beruf chosen brings up a dialog asking for one, and OK closes it.
            Knopf(seite, "Einfügen");
            Assert.Contains("Bitte einen Beruf auswählen", seite.Find("[role=dialog]").TextContent);
            Knopf(seite, "OK");

            Waehlen(seite, "Schreiner");
            Waehlen(seite, "Decurtins");
            // Both contacts are picked in turn, and the stored offer ends up with the second one
            // as its contact.
            Waehlen(seite, "Sialm");
            Waehlen(seite, "Montag");
            // The first select sets anzahl to 4, and the second sets the Klassentyp by its ID.
            seite.FindAll("select")[0].Change("4");
            seite.FindAll("select")[1].Change(KlassentypController.GetAllAktiveData().Single(k => k.bezeichnung == "Werkklasse").ID.ToString());
            seite.FindAll("textarea")[0].Change("Schnuppern");
            Knopf(seite, "Einfügen");

            // Single requires exactly one active offer for this company, holding the entered
            // values and the signed-in user as mutierer.
            Firmaberuf angebot = FirmaberufController.GetAllAktiveByFirmaID(firma.ID).Single();
            int sialm = AnsprechpartnerController.GetByFirmaID(firma.ID).Single(a => a.name == "Sialm").ID;
            Assert.Equal((4, "Schnuppern", "firma-caduff", sialm), (angebot.anzahl.Value, angebot.bemerkung, angebot.mutierer, angebot.ansprechpartnerID.Value));
            seite.WaitForAssertion(() => Assert.Contains("Werkklasse", seite.Find("tbody tr").TextContent));
            Assert.Contains("Sialm", seite.Find("tbody tr").TextContent);

            // Selects the offer row, changes anzahl to 6 in the grid form and saves it.
            seite.Find("tbody tr").Click();
            Knopf(seite, "Edit");
            seite.Find(".e-gridform [name=anzahl]").Change("6");
            Knopf(seite, "Save");
            Assert.Equal(6, FirmaberufController.GetByID(angebot.ID).Single().anzahl);

            Knopf(seite, "Delete");
            // Delete keeps the record but sets aktiv to false, and the grid then shows no rows.
            Assert.False(FirmaberufController.GetByID(angebot.ID).Single().aktiv);
            Assert.Empty(seite.FindAll("tbody tr"));
        }

        [Fact]
        public void Test_speichert_das_Formular_des_festen_Benutzers_nur_fuer_Administratoren()
        {
            // Reached through App's routing as a Firma user, the page is not shown. The markup
            // offers sign-in, and the form field is missing.
            Anmeldung.SetRoles("Firma");
            Services.GetRequiredService<NavigationManager>().NavigateTo("/Company/Test");
            var app = Render<App>();
            Assert.Contains("anmelden", app.Markup);
            Assert.Empty(app.FindAll("#namez1"));

            // Rendered directly, the page saves to the company of a fixed user id, which the last
            // assertion reads back.
            var seite = Render<Test>();

            seite.Find("#namez1").Change("Testfirma");
            seite.Find("form").Submit();

            Assert.Equal("Testfirma", FirmaController.GetByUserID("4c456017-85b9-4f34-a42c-f3ac534cc34f").Single().nameZ1);
        }

        [Fact]
        public void GetByUserID_legt_genau_eine_Firma_an()
        {
            // A second call with the same user id returns the same company, and only one company
            // row exists for it.
            int erste = FirmaController.GetByUserID("einmal").Single().ID;

            Assert.Equal(erste, FirmaController.GetByUserID("einmal").Single().ID);
            Assert.Single(FirmaController.GetAllData(), f => f.userid == "einmal");
        }
    }
}
