using AngleSharp.Dom;
using BlazorApp.Data;
using BlazorApp.Helper;
using BlazorApp.Models;
using Blazored.SessionStorage;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Radzen;

namespace BlazorApp.Tests
{
    /// <summary>
    /// A page rendered with the services that Program registers, for a user signed in as "tester"
    /// (the value of its first claim), against the test database.
    /// </summary>
    public abstract class Seitentest : BunitContext
    {
        protected readonly BunitAuthorizationContext Anmeldung;

        protected Seitentest()
        {
            TestDatenbank.Anlegen();
            JSInterop.Mode = JSRuntimeMode.Loose;
            Services.AddBlazoredSessionStorage();
            Services.AddRadzenComponents();
            Services.AddScoped<MenuService>();
            Services.AddScoped<ThemeState>();
            Services.AddScoped<ExampleService>();
            Services.AddHttpContextAccessor();
            string connection = new ParameterHelper().GetConnString("BWPMConnection");
            Services.AddDbContext<ApplicationDbContext>(options => options.UseMySql(connection, ServerVersion.AutoDetect(connection)));
            Services.AddIdentityCore<IdentityUser>().AddRoles<IdentityRole>().AddEntityFrameworkStores<ApplicationDbContext>();
            Anmeldung = AddAuthorization();
            Anmeldung.SetAuthorized("tester");
        }

        /// <summary>
        /// A user of Identity with this role, made through the program's UserManager.
        /// </summary>
        protected IdentityUser Benutzer(string mail, string rolle)
        {
            var userManager = Services.GetRequiredService<UserManager<IdentityUser>>();
            var benutzer = new IdentityUser { UserName = mail, Email = mail };
            userManager.CreateAsync(benutzer, "Geheim1!").Wait();
            userManager.AddToRoleAsync(benutzer, rolle).Wait();
            return benutzer;
        }

        /// <summary>
        /// Clicks the toolbar entry, or the edit form's button, with this text.
        /// </summary>
        protected static void Knopf<T>(IRenderedComponent<T> seite, string text) where T : IComponent
        {
            seite.InvokeAsync(() => seite.FindAll("button").First(b => b.TextContent.Trim() == text).Click()).Wait();
        }

        /// <summary>
        /// Opens the grid's form with Add or Edit, fills the fields by column name and saves with Update.
        /// </summary>
        protected static void Erfassen<T>(IRenderedComponent<T> seite, string aktion, params (string feld, object wert)[] felder) where T : IComponent
        {
            Knopf(seite, aktion);
            foreach (var (feld, wert) in felder)
            {
                IElement eingabe = seite.Find($".e-gridform [name={feld}]");
                if (wert is bool an)
                    eingabe.Change(an);
                else
                    eingabe.Change(wert.ToString());
            }
            Knopf(seite, "Update");
        }
    }
}
