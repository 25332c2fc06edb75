/*
 * Renders the application shell by hand through a RenderTreeBuilder: an optional theme stylesheet
 * link, the Radzen dialog, notification, tooltip and context-menu hosts, a header with a sidebar
 * toggle and theme dropdown, a body that holds the routed page, a sidebar with role-dependent
 * menus, and a footer. OnInitialized runs before the first render. It collapses the sidebar for
 * some user agents, loads the two menu trees from MenuService and sets the thread culture. The
 * sidebarExpanded and bodyExpanded flags are shared by the header toggle and the ExpandedChanged
 * callbacks. A theme change writes ThemeState and navigates to the current address so the layout
 * renders again with the new stylesheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Http;
using BlazorApp.Models;
using Radzen;
using Radzen.Blazor;
using Microsoft.JSInterop; 

using System.Threading;
using System.Globalization;
using Blazored.SessionStorage;

namespace BlazorApp.Shared
{

    /// <summary>
    /// Markup is built in code rather than in a template, so every sequence number below is chosen
    /// by hand. Each number must stay fixed for its call site so that Blazor's diffing can match
    /// frames between renders.
    /// </summary>
    public class MainLayout : LayoutComponentBase
    {
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }
        
        /// <summary>
        /// Used only in OnInitialized to read the User-Agent header. The null checks there cover a
        /// missing accessor, context or request.
        /// </summary>
        [Inject]
        private IHttpContextAccessor httpContextAccessor { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private NavigationManager UriHelper { get; set; }

        [Inject]
        private MenuService MenuService { get; set; }

        [Inject]
        private ExampleService ExampleService { get; set; }

        [Inject]
        private ThemeState ThemeState { get; set; }

        /// <summary>
        /// Starts opposite to bodyExpanded, which defaults to false. The header toggle flips both
        /// flags together, so they stay opposite unless one component's ExpandedChanged changes
        /// only its own flag.
        /// </summary>
        bool sidebarExpanded = true;

        /// <summary>
        /// The dropdown reads these anonymous objects by property name through TextProperty and
        /// ValueProperty, so the Text and Value names must match those strings. Value becomes
        /// ThemeState.CurrentTheme and, with ".css" added, the stylesheet file name.
        /// </summary>
        object themes = new[] {
            new {
                Text = "Default",
                Value = "default"
            },
            new {
                Text = "Dark",
                Value = "dark"
            },
            new {
                Text = "Software",
                Value = "software"
            },
            new {
                Text = "Humanistic",
                Value = "humanistic"
            },
            new {
                Text = "Fluent",
                Value = "fluent"
            }
        };

        /// <summary>
        /// Filled by AddComponentReferenceCapture during rendering, so both fields are null until
        /// the first render has run.
        /// </summary>
        RadzenSidebar sidebar0;
        RadzenBody body0;

        /// <summary>
        /// For example, a CurrentTheme of "dark" gives "dark.css".
        /// </summary>
        string Theme => ThemeState.CurrentTheme + ".css";
        bool bodyExpanded;
        IEnumerable<MenuItem> AdminMenu;
        IEnumerable<MenuItem> CompanyMenu;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The default theme emits no link element. Any other theme gets one; for example,
            // "dark" produces href "_content/Radzen.Blazor/css/dark.css".
            if (Theme != "default.css")
            {
                builder.OpenElement(0, "link");
                builder.AddAttribute(1, "href", "_content/Radzen.Blazor/css/" + Theme);
                builder.AddAttribute(2, "rel", "stylesheet");
                builder.CloseElement();
            }
            // Host components for Radzen's dialog, notification, tooltip and context-menu
            // services, placed once in the layout so that any page can open them.
            builder.OpenComponent<RadzenDialog>(3);
            builder.CloseComponent();
            builder.OpenComponent<RadzenNotification>(4);
            builder.CloseComponent();
            builder.OpenComponent<RadzenTooltip>(5);
            builder.CloseComponent();
            builder.OpenComponent<RadzenContextMenu>(6);
            builder.CloseComponent();

            builder.OpenComponent<RadzenHeader>(7);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)BuildHeader);
            builder.CloseComponent();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "style", "width:100%");
            builder.OpenComponent<RadzenBody>(11);
            builder.AddAttribute(12, "Expanded", bodyExpanded);
            // Two-way binding: when RadzenBody reports a change, the field is updated. Without
            // this, the next render would pass the old value back and undo the component's own
            // change.
            builder.AddAttribute(13, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => { bodyExpanded = value; }));
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(bodyBuilder =>
            {
                bodyBuilder.OpenComponent<RadzenContentContainer>(15);
                bodyBuilder.AddAttribute(16, "Name", "main");
                // Body is the routed page content that LayoutComponentBase supplies.
                bodyBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(18, Body)));
                bodyBuilder.CloseComponent();
            }));
            // Blazor requires the reference capture to follow all attributes and come before
            // CloseComponent.
            builder.AddComponentReferenceCapture(19, value => { body0 = (RadzenBody)value; });
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<RadzenSidebar>(20);
            builder.AddAttribute(21, "Expanded", sidebarExpanded);
            builder.AddAttribute(22, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => { sidebarExpanded = value; }));
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(sidebarBuilder =>
            {
                sidebarBuilder.OpenComponent<RadzenPanelMenu>(24);
                sidebarBuilder.AddAttribute(25, "ChildContent", (RenderFragment)BuildPanelMenu);
                sidebarBuilder.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(26, value => { sidebar0 = (RadzenSidebar)value; });
            builder.CloseComponent();

            builder.OpenComponent<RadzenFooter>(27);
            builder.AddAttribute(28, "ChildContent", (RenderFragment)BuildFooter);
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row justify-content-start align-items-center");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-6 d-flex align-items-center");
            builder.OpenComponent<RadzenSidebarToggle>(4);
            builder.AddAttribute(5, "Click", EventCallback.Factory.Create<EventArgs>(this, args =>
            {
                // Inverts both flags in one click, for example sidebar true and body false becomes
                // sidebar false and body true.
                sidebarExpanded = !sidebarExpanded;
                bodyExpanded = !bodyExpanded;
            }));
            builder.CloseComponent();
            builder.OpenComponent<RadzenLabel>(6);
            builder.AddAttribute(7, "Text", "Berufwahl-Parcours-Manager");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col-6 d-flex align-items-center justify-content-end");
            builder.AddMarkupContent(10, "<label class=\"d-none d-sm-inline-block\" style=\"margin-left: 1rem\">Ansicht:</label>");
            builder.OpenComponent<RadzenDropDown<string>>(11);
            builder.AddAttribute(12, "style", "margin:0 .5rem");
            builder.AddAttribute(13, "TextProperty", "Text");
            builder.AddAttribute(14, "ValueProperty", "Value");
            builder.AddAttribute(15, "Data", themes);
            builder.AddAttribute(16, "Value", ThemeState.CurrentTheme);
            // The dropdown passes the selected Value, such as "dark", to ChangeTheme as an object.
            builder.AddAttribute(17, "Change", EventCallback.Factory.Create<object>(this, ChangeTheme));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void BuildPanelMenu(RenderTreeBuilder builder)
        {
            // There are two independent views. Users in role "Firma" get the company menu, and
            // users in "Administrators" get the admin menu. Anyone outside "Administrators" gets
            // the anonymous links from the second view. So a Firma-only user sees the company menu
            // plus the anonymous links. A user in both roles sees both menus, and each has its own
            // "Abmelden" entry.
            builder.OpenComponent<AuthorizeView>(0);
            builder.AddAttribute(1, "Roles", "Firma");
            builder.AddAttribute(2, "Authorized", (RenderFragment<AuthenticationState>)(context => menuBuilder => BuildMenuEntries(menuBuilder, CompanyMenu)));
            builder.AddAttribute(3, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => emptyBuilder => { }));
            builder.CloseComponent();

            builder.OpenComponent<AuthorizeView>(4);
            builder.AddAttribute(5, "Roles", "Administrators");
            builder.AddAttribute(6, "Authorized", (RenderFragment<AuthenticationState>)(context => menuBuilder => BuildMenuEntries(menuBuilder, AdminMenu)));
            builder.AddAttribute(7, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => BuildAnonymousMenu));
            builder.CloseComponent();
        }

        /// <summary>
        /// Requires a non-null menu, since the foreach reads it directly. Each item's expanded
        /// state is written back to the MenuItem object itself, so it survives re-renders.
        /// </summary>
        private void BuildMenuEntries(RenderTreeBuilder builder, IEnumerable<MenuItem> menu)
        {
            foreach (MenuItem mentry in menu)
            {
                builder.OpenComponent<RadzenPanelMenuItem>(0);
                builder.AddAttribute(1, "Text", mentry.Name);
                builder.AddAttribute(2, "Path", mentry.Path);
                builder.AddAttribute(3, "Icon", mentry.Icon);
                builder.AddAttribute(4, "Expanded", mentry.Expanded);
                builder.AddAttribute(5, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => { mentry.Expanded = value; }));
                // Each iteration has its own mentry variable, so every lambda builds the children
                // of its own item.
                builder.AddAttribute(6, "ChildContent", (RenderFragment)(childBuilder => BuildMenuChildren(childBuilder, mentry.Children)));
                builder.CloseComponent();
            }

            // A logout entry is added after the items on every call, so each rendered menu ends
            // with one.
            builder.OpenComponent<RadzenPanelMenuItem>(7);
            builder.AddAttribute(8, "Text", "Abmelden");
            builder.AddAttribute(9, "Path", "/identity/account/logout");
            builder.AddAttribute(10, "Icon", "");
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders at most two more levels. A child that has Children becomes an expandable item
        /// without a Path, and its sub-items become plain links. Any Children of those sub-items
        /// are not rendered.
        /// </summary>
        private void BuildMenuChildren(RenderTreeBuilder builder, IEnumerable<MenuItem> children)
        {
            if (children == null)
                return;

            foreach (MenuItem child in children)
            {
                // Only a null check decides the branch, so a child with an empty Children list
                // still becomes an expandable item, just one with no entries.
                if (child.Children != null)
                {
                    builder.OpenComponent<RadzenPanelMenuItem>(0);
                    builder.AddAttribute(1, "Text", child.Name);
                    builder.AddAttribute(2, "Icon", child.Icon);
                    builder.AddAttribute(3, "Expanded", child.Expanded);
                    builder.AddAttribute(4, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => { child.Expanded = value; }));
                    builder.AddAttribute(5, "ChildContent", (RenderFragment)(subBuilder =>
                    {
                        foreach (MenuItem subItem in child.Children)
                        {
                            subBuilder.OpenComponent<RadzenPanelMenuItem>(6);
                            subBuilder.AddAttribute(7, "Text", subItem.Name);
                            subBuilder.AddAttribute(8, "Path", subItem.Path);
                            subBuilder.CloseComponent();
                        }
                    }));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<RadzenPanelMenuItem>(9);
                    builder.AddAttribute(10, "Text", child.Name);
                    builder.AddAttribute(11, "Path", child.Path);
                    builder.AddAttribute(12, "Icon", child.Icon);
                    builder.CloseComponent();
                }
            }
        }

        /// <summary>
        /// Rendered as the NotAuthorized content of the Administrators view.
        /// </summary>
        private void BuildAnonymousMenu(RenderTreeBuilder builder)
        {
            AddMenuLink(builder, 0, "Anmelden", "/identity/account/login");
            AddMenuLink(builder, 1, "Registrierung Firma", "/identity/account/registercompany");
            AddMenuLink(builder, 2, "Registrierung Lehrer", "/identity/account/registerteacher");
            AddMenuLink(builder, 3, "ScriptGenerator", "/Admin/ScriptGenerator");
            AddMenuLink(builder, 4, "ShowConfig", "/ShowConfig");
        }

        private static void AddMenuLink(RenderTreeBuilder builder, int sequence, string text, string path)
        {
            // Opening a region gives each call its own sequence space. The inner numbers 0–3
            // repeat across the five calls without clashing, because the outer sequence tells the
            // calls apart.
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenPanelMenuItem>(0);
            builder.AddAttribute(1, "Text", text);
            builder.AddAttribute(2, "Path", path);
            builder.AddAttribute(3, "Icon", "");
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void BuildFooter(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenLabel>(0);
            builder.AddAttribute(1, "Text", "Radzen Blazor Components, Copyright © 2020");
            builder.CloseComponent();
            builder.OpenComponent<RadzenLink>(2);
            builder.AddAttribute(3, "Text", "[source]");
            builder.AddAttribute(4, "Path", "https://github.com/radzenhq/radzen-blazor");
            builder.AddAttribute(5, "Target", "_blank");
            builder.AddAttribute(6, "Style", "margin-left:5px;vertical-align:bottom;");
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // If any link in this chain is missing, detection is skipped and the initial
            // sidebarExpanded and bodyExpanded values stay in place.
            if (httpContextAccessor != null)
                if (httpContextAccessor.HttpContext != null)
                    if (httpContextAccessor.HttpContext.Request != null)
                        if (httpContextAccessor.HttpContext.Request.Headers.ContainsKey("User-Agent"))
                        {
                            string userAgent = httpContextAccessor.HttpContext.Request.Headers["User-Agent"].FirstOrDefault();
                            if (!string.IsNullOrEmpty(userAgent))
                            {
                                // This is an ordinal, case-sensitive substring test. A user agent
                                // containing "Android" collapses the sidebar, while one that only
                                // contains "android" does not.
                                if ((userAgent.Contains("iPhone")) || (userAgent.Contains("Android")) || (userAgent.Contains("Googlebot")))
                                {
                                    sidebarExpanded = false;
                                    bodyExpanded = true;
                                }

                            }
                        }
            // Assigned here, before the first render, because BuildMenuEntries enumerates these
            // fields when an AuthorizeView shows them.
            AdminMenu = MenuService.MenuAdmin;
            CompanyMenu = MenuService.MenuCompany;
             // Changes number and date formatting to en-US for code that runs on this thread
             // afterwards.
             Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        public Task<AuthenticationState> authenticationStateTask { get; set; }

        /// <summary>
        /// value.ToString() gives the theme key, for example "dark". Navigating to the current URI
        /// without a forced reload keeps the app running, and the layout renders again so
        /// BuildRenderTree emits the new stylesheet link.
        /// </summary>
        void ChangeTheme(object value)
        {
            ThemeState.CurrentTheme = value.ToString();
            UriHelper.NavigateTo(UriHelper.ToAbsoluteUri(UriHelper.Uri).ToString(), forceLoad: false);
        }

    }
}
