/*
 * Drives the real registration, login and logout pages over HTTP, posting forms the way a browser
 * does. It checks status codes, the Identity cookie in Set-Cookie headers, and the stored user's
 * role read back through the controllers.
 */
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace BlazorApp.Tests
{
    /// <summary>
    /// Through the program's own HTTP pipeline: registration with a role, sign-in, sign-out.
    /// </summary>
    public class AnmeldungTests : IClassFixture<WebApplicationFactory<Program>>
    {
        /// <summary>
        /// Redirects are off, so a successful post comes back as a 302 instead of the page it leads
        /// to.
        /// </summary>
        private readonly HttpClient client;

        public AnmeldungTests(WebApplicationFactory<Program> programm)
        {
            TestDatenbank.Anlegen();
            client = programm.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        }

        /// <summary>
        /// GETs the page and takes the hidden __RequestVerificationToken value with a regex. It
        /// then posts the given fields plus that token as a url-encoded form, since the antiforgery
        /// check needs the token. If the regex finds nothing, an empty token is sent.
        /// </summary>
        private async Task<HttpResponseMessage> Senden(string seite, params (string name, string wert)[] felder)
        {
            string formular = await client.GetStringAsync(seite);
            string token = Regex.Match(formular, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            var werte = felder.Select(f => new KeyValuePair<string, string>(f.name, f.wert)).Append(new("__RequestVerificationToken", token));
            return await client.PostAsync(seite, new FormUrlEncodedContent(werte));
        }

        [Theory]
        [InlineData("registercompany", "Firma")]
        [InlineData("registerteacher", "Lehrer")]
        public async Task Registrierung_legt_den_Benutzer_mit_seiner_Rolle_an(string seite, string rolle)
        {
            string mail = seite + "@test.ch";
            // A mismatched confirmation must be refused with the mismatch message. The body is
            // HTML-decoded first because the umlaut may come back encoded.
            var abgelehnt = await Senden("/identity/account/" + seite, ("Input.Email", mail), ("Input.Password", "Geheim1!"), ("Input.ConfirmPassword", "Geheim2!"));
            Assert.Contains("Passworte stimmen nicht überein.", WebUtility.HtmlDecode(await abgelehnt.Content.ReadAsStringAsync()));

            var angelegt = await Senden("/identity/account/" + seite, ("Input.Email", mail), ("Input.Password", "Geheim1!"), ("Input.ConfirmPassword", "Geheim1!"));
            Assert.Equal(HttpStatusCode.Redirect, angelegt.StatusCode);
            Assert.Contains(angelegt.Headers.GetValues("Set-Cookie"), c => c.StartsWith(".AspNetCore.Identity.Application="));
            // The user's RoleId is looked up among the roles, so each registration page must give
            // its own role.
            var benutzer = BlazorApp.Controller.AspNetUserRolleController.GetAllData().Single(u => u.Email == mail);
            Assert.Equal(rolle, BlazorApp.Controller.AspNetRolesController.GetAllData().Single(r => r.Id == benutzer.RoleId).Name);
        }

        [Fact]
        public async Task Anmelden_mit_falschem_Passwort_abgelehnt_Abmelden_loescht_das_Cookie()
        {
            // Registration signs the user in, so logout runs first and the logins start without a
            // session.
            await Senden("/identity/account/registercompany", ("Input.Email", "anmelden@test.ch"), ("Input.Password", "Geheim1!"), ("Input.ConfirmPassword", "Geheim1!"));
            await Senden("/identity/account/logout");

            var falsch = await Senden("/identity/account/login", ("Input.Email", "anmelden@test.ch"), ("Input.Password", "Falsch1!"));
            Assert.Contains("Invalid login attempt.", await falsch.Content.ReadAsStringAsync());

            var richtig = await Senden("/identity/account/login", ("Input.Email", "anmelden@test.ch"), ("Input.Password", "Geheim1!"));
            Assert.Equal(HttpStatusCode.Redirect, richtig.StatusCode);
            Assert.Contains(richtig.Headers.GetValues("Set-Cookie"), c => c.StartsWith(".AspNetCore.Identity.Application="));

            var abmelden = await Senden("/identity/account/logout");
            // On logout the cookie is sent again with an empty value, which is why '=' is followed
            // directly by ';'.
            Assert.Contains(abmelden.Headers.GetValues("Set-Cookie"), c => c.StartsWith(".AspNetCore.Identity.Application=;"));
        }
    }
}
