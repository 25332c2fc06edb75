/*
 * Builds the two fixed menu trees once per instance; each Path is a page route, and a MenuItem
 * with Children is a group. Program registers it scoped, so each circuit gets its own lists.
 */
using System.Collections.Generic;

namespace BlazorApp.Models
{
    /// <summary>
    /// The role menus that MainLayout shows: MenuAdmin for Administrators, MenuCompany for Firma.
    /// </summary>
    public class MenuService
    {
        /// <summary>
        /// Two groups, both with Expanded = true so they start open; only the groups carry an Icon.
        /// </summary>
        public IEnumerable<MenuItem> MenuAdmin { get; } = new List<MenuItem>
        {
            new MenuItem
            {
                // Each of the five Stammdaten entries points to a page whose Path ends in List.
                Name = "Stammdaten", Icon = "list", Expanded = true, Children = new List<MenuItem>
                {
                    new MenuItem { Name = "Berufe", Path = "/Admin/Beruf/BerufList" },
                    new MenuItem { Name = "Klassentypen", Path = "/Admin/Klassentyp/KlassentypList" },
                    new MenuItem { Name = "Optionen", Path = "/Admin/Optionen/OptionenList" },
                    new MenuItem { Name = "Schulhäuser", Path = "/Admin/Schulhaus/SchulhausList" },
                    new MenuItem { Name = "Zeiten", Path = "/Admin/Zeiten/ZeitenList" }
                }
            },
            new MenuItem
            {
                Name = "Benutzer", Icon = "people", Expanded = true, Children = new List<MenuItem>
                {
                    new MenuItem { Name = "AspNetUsers", Path = "/Admin/AspNetUsers/AspNetUsersList" },
                    new MenuItem { Name = "Rollen der Benutzer", Path = "/Admin/AspNetUsers/AspNetUserRolleList" },
                    new MenuItem { Name = "Benutzer und Rollen", Path = "/Admin/AspNetUsers/UserRollen" },
                    new MenuItem { Name = "Benutzer", Path = "/Admin/User/UserList" }
                }
            }
        };

        /// <summary>
        /// A flat list without Children, so each entry links directly and carries its own Icon.
        /// </summary>
        public IEnumerable<MenuItem> MenuCompany { get; } = new List<MenuItem>
        {
            new MenuItem { Name = "Firma", Path = "/Company/Company", Icon = "business" },
            new MenuItem { Name = "Ansprechpartner", Path = "/Company/CompanyContact", Icon = "person" },
            new MenuItem { Name = "Berufsangebot", Path = "/Company/Berufsangebot", Icon = "work" }
        };
    }
}
