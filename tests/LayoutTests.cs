/*
 * Renders MainLayout around a small body and checks the header, the sidebar toggle, the theme
 * choice and each role's menu.
 */
using BlazorApp.Shared;
using Bunit;
using Microsoft.AspNetCore.Components;
using Xunit;

namespace BlazorApp.Tests
{
    /// <summary>
    /// The layout's header, theme picker, sidebar toggle and the menu by role.
    /// </summary>
    public class LayoutTests : Seitentest
    {
        private IRenderedComponent<MainLayout> Layout()
        {
            // The body is a single paragraph, which is then looked for inside .rz-body.
            return Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => b.AddMarkupContent(0, "<p>Inhalt</p>"))));
        }

        private static List<string> Menu(IRenderedComponent<MainLayout> layout)
        {
            // Menu texts in sidebar order and trimmed, compared as an exact list.
            return layout.FindAll(".rz-sidebar .rz-navigation-item-text").Select(m => m.TextContent.Trim()).ToList();
        }

        [Fact]
        public void Besucher_sieht_Kopf_Themenwahl_Umschalter_und_sein_Menu()
        {
            Anmeldung.SetNotAuthorized();
            var layout = Layout();

            Assert.Contains("Berufwahl-Parcours-Manager", layout.Find(".rz-header").TextContent);
            Assert.Equal(new[] { "Anmelden", "Registrierung Firma", "Registrierung Lehrer", "ScriptGenerator", "ShowConfig" }, Menu(layout));
            Assert.Contains("Inhalt", layout.Find(".rz-body").TextContent);

            // The toggle collapses the sidebar. Choosing Dark points the stylesheet link at the
            // dark theme.
            layout.Find(".rz-sidebar-toggle").Click();
            Assert.Contains("rz-sidebar-collapsed", layout.Find(".rz-sidebar").ClassName);

            layout.FindAll(".rz-dropdown-item").First(i => i.TextContent.Trim() == "Dark").Click();
            Assert.Equal("_content/Radzen.Blazor/css/dark.css", layout.Find("link").GetAttribute("href"));
        }

        [Theory]
        [InlineData("Firma", "Firma,Ansprechpartner,Berufsangebot,Abmelden,Anmelden,Registrierung Firma,Registrierung Lehrer,ScriptGenerator,ShowConfig")]
        [InlineData("Administrators", "Stammdaten,Berufe,Klassentypen,Optionen,Schulhäuser,Zeiten,Benutzer,AspNetUsers,Rollen der Benutzer,Benutzer und Rollen,Benutzer,Abmelden")]
        public void Rolle_sieht_ihr_Menu_mit_Abmelden(string rolle, string menu)
        {
            // A Firma user sees its own entries, then Abmelden, then the visitor entries.
            // Administrators see master data and user pages, ending with Abmelden.
            Anmeldung.SetRoles(rolle);

            Assert.Equal(menu.Split(','), Menu(Layout()));
        }
    }
}
