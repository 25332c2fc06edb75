/*
 * Declares the component's fields for the row search: the contact ID to look for after a save, and
 * its index within the grid page where it was found.
 */
#pragma warning disable 1591

namespace BlazorApp.Pages.Company
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using BlazorApp.Controller;
    using BlazorApp;
    using BWPMModels;
    using Syncfusion.Blazor.Grids;
    using Syncfusion.Blazor.Inputs;
    using Syncfusion.Blazor.Popups;

    public partial class CompanyContact : BlazorApp.Pages.Admin.ListBase
    {
        public int Value;
        /// <summary>
        /// Keeps its last value when a search finds nothing.
        /// </summary>
        public int foundrow;
    }
}
#pragma warning restore 1591
