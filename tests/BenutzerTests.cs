/*
 * Renders the configuration page and the user-administration pages with bUnit, and checks what
 * they show and what they save. Users are created through Identity's UserManager via Benutzer. A
 * row is picked by clicking it, and Erfassen fills the grid form. Every change is then read back
 * through the controllers, not from the page.
 */
using BlazorApp.Controller;
using BlazorApp.Pages;
using BlazorApp.Pages.Admin.AspNetUsers;
using BlazorApp.Pages.Admin.User;
using Bunit;
using Microsoft.AspNetCore.Identity;
using Xunit;

namespace BlazorApp.Tests
{
    /// <summary>
    /// The configuration and the user pages.
    /// </summary>
    public class BenutzerTests : Seitentest
    {
        /// <summary>
        /// Clicks the first body row whose text contains text, which selects that row for a later
        /// Edit. First throws if no row matches.
        /// </summary>
        private static void Zeile<T>(IRenderedComponent<T> seite, string text) where T : Microsoft.AspNetCore.Components.IComponent
        {
            seite.FindAll("tbody tr").First(z => z.TextContent.Contains(text)).Click();
        }

        [Fact]
        public void ShowConfig_zeigt_die_Einstellungen_die_ParameterHelper_liest()
        {
            var seite = Render<ShowConfig>();

            // The cell boundary '</td><td>' is removed so that a setting's name and value read as
            // one string.
            Assert.Contains("BWPMConnectionServer=localhost;Database=bwpm_test;User=bwpm;Password=bwpm", seite.Markup.Replace("</td><td>", ""));
            Assert.Contains("WebServicehttp://127.0.0.1:5001/api/", seite.Markup.Replace("</td><td>", ""));
        }

        [Fact]
        public void AspNetUsers_Add_und_Edit_werden_gespeichert_ohne_Hash_und_Stempel_zu_zeigen()
        {
            var benutzer = Benutzer("telefon@test.ch", "Firma");
            var seite = Render<AspNetUsers>();

            // The user's password hash and security stamp must appear nowhere in the list, and
            // exactly one header cell reads Id.
            Assert.DoesNotContain(benutzer.PasswordHash, seite.Markup);
            Assert.DoesNotContain(benutzer.SecurityStamp, seite.Markup);
            Assert.Single(seite.FindAll("th"), h => h.TextContent == "Id");
            Zeile(seite, "telefon@test.ch");
            Erfassen(seite, "Edit", ("PhoneNumber", "079 555 11 22"));

            Assert.Equal("079 555 11 22", AspNetUsersController.GetAllData().Single(u => u.Id == benutzer.Id).PhoneNumber);
            // Saving the phone number through the edit form must leave the stored hash as it was.
            Assert.Equal(benutzer.PasswordHash, AspNetUsersController.GetAllData().Single(u => u.Id == benutzer.Id).PasswordHash);

            Erfassen(seite, "Add", ("UserName", "neu@test.ch"), ("Email", "neu@test.ch"));
            Assert.Single(AspNetUsersController.GetAllData(), u => u.UserName == "neu@test.ch");
        }

        [Fact]
        public void AspNetUserRolle_aendert_Rolle_und_Passwort()
        {
            var benutzer = Benutzer("rolle@test.ch", "Lehrer");
            // The Administrators role's Id, entered as the new RoleId in the edit form.
            string admin = AspNetRolesController.GetAllData().Single(r => r.Name == "Administrators").Id;
            var seite = Render<AspNetUserRolle>();
            Assert.DoesNotContain(benutzer.PasswordHash, seite.Markup);

            Zeile(seite, "rolle@test.ch");
            Erfassen(seite, "Edit", ("RoleId", admin));
            Assert.Equal(admin, AspNetUserRolesController.GetAllData().Single(r => r.UserId == benutzer.Id).RoleId);

            // Opening the password dialog and pressing OK with empty fields must show Identity's
            // length error and keep the old hash.
            Knopf(seite, "Passwort ändern");
            Knopf(seite, "OK");
            Assert.Contains("Passwords must be at least 6 characters.", seite.Find("[role=dialog]").TextContent);
            Assert.Equal(benutzer.PasswordHash, AspNetUsersController.GetAllData().Single(u => u.Id == benutzer.Id).PasswordHash);

            // Different values in #password and #password1 give the mismatch message in the
            // dialog. Equal values store a new hash.
            seite.Find("#password").Change("Neu123!x");
            seite.Find("#password1").Change("Anders1!");
            Knopf(seite, "OK");
            Assert.Contains("Passworte stimmen nicht überein.", seite.Find("[role=dialog]").TextContent);

            seite.Find("#password1").Change("Neu123!x");
            Knopf(seite, "OK");
            string hash = AspNetUsersController.GetAllData().Single(u => u.Id == benutzer.Id).PasswordHash;
            // The new hash must verify with Identity's PasswordHasher against the new password.
            Assert.Equal(PasswordVerificationResult.Success, new PasswordHasher<IdentityUser>().VerifyHashedPassword(benutzer, hash, "Neu123!x"));
        }

        [Fact]
        public void AspNetUserRoles_POST_und_DELETE_gehen_ueber_die_userid()
        {
            var benutzer = Benutzer("zuordnung@test.ch", "Lehrer");

            // DELETE and POST address the role row by UserId alone. Here the user's row is
            // removed, and then one for Firma is added.
            AspNetUserRolesController.DELETE(new BWPMModels.AspNetUserRoles { UserId = benutzer.Id });
            Assert.DoesNotContain(AspNetUserRolesController.GetAllData(), r => r.UserId == benutzer.Id);

            string firma = AspNetRolesController.GetAllData().Single(r => r.Name == "Firma").Id;
            AspNetUserRolesController.POST(new BWPMModels.AspNetUserRoles { UserId = benutzer.Id, RoleId = firma });
            Assert.Equal(firma, AspNetUserRolesController.GetAllData().Single(r => r.UserId == benutzer.Id).RoleId);
        }

        [Fact]
        public void UserRollen_zeigt_Benutzer_und_Rollen()
        {
            Benutzer("liste@test.ch", "Firma");
            var seite = Render<UserRollen>();

            // Users and roles are shown in two separate grids, #GridUser and #GridRolle.
            Assert.Contains("liste@test.ch", seite.Find("#GridUser").TextContent);
            Assert.Contains("Administrators", seite.Find("#GridRolle").TextContent);
            Assert.Contains("Lehrer", seite.Find("#GridRolle").TextContent);
        }

        [Fact]
        public void UserList_speichert_Add_und_Edit_ueber_savedata()
        {
            var seite = Render<UserList>();
            // usertype is given as the int 0 and reaches the input as text through ToString.
            Erfassen(seite, "Add", ("usertype", 0), ("username", "hans"), ("passwort", "pw"), ("email", "hans@test.ch"));
            var user = UserController.GetAllData().Single(u => u.username == "hans");
            Assert.Equal((0, "hans@test.ch"), (user.usertype, user.email));

            // A fresh render shows the list as loaded from the database, and the row for usertype
            // 0 reads Admin.
            seite = Render<UserList>();
            Assert.Contains("Admin", seite.FindAll("tbody tr").Single(z => z.TextContent.Contains("hans")).TextContent);
            // This row is selected through its checkbox, not by clicking the row.
            seite.FindAll("tbody tr").Single(z => z.TextContent.Contains("hans")).QuerySelector("input[type=checkbox]").Click();
            Erfassen(seite, "Edit", ("email", "hans@beispiel.ch"));
            Assert.Equal("hans@beispiel.ch", UserController.GetAllData().Single(u => u.ID == user.ID).email);
        }
    }
}
