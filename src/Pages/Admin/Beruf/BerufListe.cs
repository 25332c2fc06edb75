/*
 * Shows an admin page that lists occupation records (BWPMModels.Beruf) in a Syncfusion grid with
 * paging, sorting and dialog editing, with the page markup built by hand in BuildRenderTree.
 * OnInitialized loads the records once from BerufController into GridData, which the grid binds as
 * its data source. After each render, a user id is read from session storage or, if none is stored
 * there, taken from the authentication state. When the grid saves a row, OnBeginHandler sets the
 * audit fields and writes the record through BerufController. OnCompletedHandler then updates the
 * grid row, uses DataHandler to page through the grid until it finds the saved record, and selects
 * that row.
 */
using Syncfusion.Blazor.Grids;
using System.Threading.Tasks;
using System.Collections.Generic;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using System.Security.Claims;
using System.Linq;
using System;
using BWPMModels;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using BlazorApp.Controller;

namespace BlazorApp.Pages.Admin.Beruf
{
    [Route("/Admin/Beruf/BerufList")]
    public class BerufListe : ListBase
    {
        private IEnumerable<BWPMModels.Beruf> berufe;
        /// <summary>
        /// ID of the most recently saved record; DataHandler pages through the grid looking for
        /// this value.
        /// </summary>
        public int Value;
        /// <summary>
        /// Zero-based row index, within the page where the search stopped, at which DataHandler
        /// last found Value; it keeps its earlier value when a search finds nothing.
        /// </summary>
        public int foundrow;

        [Inject]
        private ISessionStorageService sessionStorage { get; set; }

        /// <summary>
        /// Empty until OnAfterRenderAsync fills it; the save handlers write it into mutierer.
        /// </summary>
        private string userid = "";

        /// <summary>
        /// DataHandler sets this to true before each search and clears it once the record is found.
        /// </summary>
        public bool ContinuePaging = true;

        /// <summary>
        /// Set by the component reference capture in BuildRenderTree, so it stays null until the
        /// grid has rendered once.
        /// </summary>
        private SfGrid<BWPMModels.Beruf> Grid { get; set; }
        /// <summary>
        /// Bound as the grid's DataSource; DataHandler also uses its Count to work out how many
        /// pages to search.
        /// </summary>
        public List<BWPMModels.Beruf> GridData { get; set; }

        public List<BWPMModels.Beruf> Berufs { get; set; }
        // variables declared in view
        public static int? pkey { get; set; }

        // variables declared in view
        public bool InitialRender { get; set; }

        /// <summary>
        /// Page layout with the grid of occupations
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diffing can match frames between
            // renders; keep each one constant and unique when adding elements.
            builder.AddMarkupContent(0, "<h1>Beruf</h1>\r\n\r\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "col-lg-12 control-section");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "content-wrapper");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");

            builder.OpenComponent<SfGrid<BWPMModels.Beruf>>(7);
            builder.AddAttribute(8, "DataSource", GridData);
            builder.AddAttribute(9, "AllowPaging", true);
            builder.AddAttribute(10, "AllowSorting", true);
            // The toolbar has no Delete button, which matches AllowDeleting being false below.
            builder.AddAttribute(11, "Toolbar", new List<string>() { "Add", "Edit", "Update", "Cancel" });
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridPageSettings>(13);
                // PageCount sets how many page links the pager shows; PageSizes adds a size
                // selector, so PageSize can change at run time, and DataHandler reads it on every
                // call.
                gridBuilder.AddAttribute(14, "PageCount", 5);
                gridBuilder.AddAttribute(15, "PageSizes", true);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEditSettings>(16);
                gridBuilder.AddAttribute(17, "AllowAdding", true);
                gridBuilder.AddAttribute(18, "AllowDeleting", false);
                gridBuilder.AddAttribute(19, "AllowEditing", true);
                // In dialog mode a Save raises OnActionBegin before the grid commits the row and
                // OnActionComplete after it.
                gridBuilder.AddAttribute(20, "Mode", EditMode.Dialog);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEvents<BWPMModels.Beruf>>(21);
                gridBuilder.AddAttribute(22, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.Beruf>>(this, OnBeginHandler));
                gridBuilder.AddAttribute(23, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.Beruf>>(this, OnCompletedHandler));
                // OnDataBound only clears the Initial flag.
                gridBuilder.AddAttribute(24, "OnDataBound", EventCallback.Factory.Create<BeforeDataBoundArgs<BWPMModels.Beruf>>(this, RowDataBoundHandler));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(25);
                gridBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(columnBuilder =>
                {
                    columnBuilder.OpenComponent<GridColumn>(27);
                    columnBuilder.AddAttribute(28, "Field", "ID");
                    columnBuilder.AddAttribute(29, "HeaderText", "Id");
                    // The grid uses this primary key when SetRowData looks up a row; adding is
                    // disabled because POST assigns the value.
                    columnBuilder.AddAttribute(30, "IsPrimaryKey", true);
                    columnBuilder.AddAttribute(31, "AllowAdding", false);
                    columnBuilder.AddAttribute(32, "Width", "60");
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<GridColumn>(33);
                    columnBuilder.AddAttribute(34, "Field", "bezeichnung");
                    columnBuilder.AddAttribute(35, "HeaderText", "Bezeichnung");
                    columnBuilder.AddAttribute(36, "Width", "100");
                    columnBuilder.AddAttribute(37, "Visible", true);
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<GridColumn>(38);
                    columnBuilder.AddAttribute(39, "Field", "lehrjahre");
                    columnBuilder.AddAttribute(40, "HeaderText", "Lehrjahre");
                    columnBuilder.AddAttribute(41, "Width", "100");
                    columnBuilder.AddAttribute(42, "Visible", true);
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<GridColumn>(43);
                    columnBuilder.AddAttribute(44, "Field", "anmerkung");
                    columnBuilder.AddAttribute(45, "HeaderText", "Anmerkung");
                    columnBuilder.AddAttribute(46, "Width", "100");
                    columnBuilder.AddAttribute(47, "Visible", true);
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<GridColumn>(48);
                    columnBuilder.AddAttribute(49, "Field", "beschreibung");
                    columnBuilder.AddAttribute(50, "HeaderText", "Beschreibung");
                    columnBuilder.AddAttribute(51, "Width", "100");
                    columnBuilder.AddAttribute(52, "Visible", true);
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<GridColumn>(53);
                    columnBuilder.AddAttribute(54, "Field", "klasseNr");
                    columnBuilder.AddAttribute(55, "HeaderText", "Klassenr");
                    columnBuilder.AddAttribute(56, "Width", "100");
                    columnBuilder.AddAttribute(57, "Visible", true);
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<GridColumn>(58);
                    columnBuilder.AddAttribute(59, "Field", "aktiv");
                    columnBuilder.AddAttribute(60, "HeaderText", "Aktiv");
                    columnBuilder.AddAttribute(61, "Width", "100");
                    columnBuilder.AddAttribute(62, "Visible", true);
                    columnBuilder.AddAttribute(63, "DisplayAsCheckBox", true);
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<GridColumn>(64);
                    columnBuilder.AddAttribute(65, "Field", "erstellt_am");
                    columnBuilder.AddAttribute(66, "HeaderText", "Erstellt_am");
                    columnBuilder.AddAttribute(67, "Width", "100");
                    // Audit columns are hidden and are filled in by OnBeginHandler rather than by
                    // the user.
                    columnBuilder.AddAttribute(68, "Visible", false);
                    // "d" shows only the short date part of the timestamp.
                    columnBuilder.AddAttribute(69, "Format", "d");
                    columnBuilder.AddAttribute(70, "Type", ColumnType.Date);
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<GridColumn>(71);
                    columnBuilder.AddAttribute(72, "Field", "mutiert_am");
                    columnBuilder.AddAttribute(73, "HeaderText", "Mutiert_am");
                    columnBuilder.AddAttribute(74, "Width", "100");
                    columnBuilder.AddAttribute(75, "Visible", false);
                    columnBuilder.AddAttribute(76, "Format", "d");
                    columnBuilder.AddAttribute(77, "Type", ColumnType.Date);
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<GridColumn>(78);
                    columnBuilder.AddAttribute(79, "Field", "mutierer");
                    columnBuilder.AddAttribute(80, "HeaderText", "Mutierer");
                    columnBuilder.AddAttribute(81, "Width", "100");
                    columnBuilder.AddAttribute(82, "Visible", false);
                    columnBuilder.CloseComponent();

                    columnBuilder.OpenComponent<GridColumn>(83);
                    columnBuilder.AddAttribute(84, "Field", "mandantnr");
                    columnBuilder.AddAttribute(85, "HeaderText", "Mandantnr");
                    columnBuilder.AddAttribute(86, "Width", "100");
                    columnBuilder.AddAttribute(87, "Visible", false);
                    columnBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            // Placed after all of the component's attributes, because the builder expects
            // attributes to come before other frames.
            builder.AddComponentReferenceCapture(88, reference => Grid = (SfGrid<BWPMModels.Beruf>)reference);
            builder.CloseComponent();

            // Closes the row, content-wrapper and control-section divs, in the reverse of the
            // order they were opened.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Runs once per component instance; saves afterwards update the grid through SetRowData
        /// and do not reload GridData here.
        /// </summary>
        protected override void OnInitialized()
        {
            //Binding the grid data with the dash board data source
            GridData = BerufController.GetAllData();
            berufe = BerufController.GetAllData();
        }

        /// <summary>
        /// set user id
        /// </summary>
        /// <param name="firstRender"></param>
        /// <returns></returns>
        /// 
        protected async override Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, not only the first, because session storage goes through
            // JavaScript interop, which is only available once the page has rendered.
            userid = await sessionStorage.GetItemAsync<string>("UserID");
            // Get user id if not get from login page
            if (userid == null)
            {
                var authState = await authenticationStateTask;
                // uid is the value of the principal's first claim, or null when there are no
                // claims.
                string uid = authState.User.Claims.FirstOrDefault()?.Value;
                var user = authState.User;
                if (user.Identity.IsAuthenticated)
                {
                    await sessionStorage.SetItemAsync("UserID", uid);
                }
                else
                {
                    await sessionStorage.SetItemAsync("UserID", uid);
                }
                // The stored id is the one the save handlers stamp, from this render on.
                userid = uid;
            }
        }

        /// <summary>
        /// Begin handler
        /// </summary>
        /// <param name="Args"></param>
        /// <returns>void</returns>
        /// 
        private async Task OnBeginHandler(Syncfusion.Blazor.Grids.ActionEventArgs<BWPMModels.Beruf> Args)
        {
            // save add and update 
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                // A Save request covers both new and edited rows; the Action string "Add" marks a
                // new one.
                if (Args.Action == "Add")
                {
                    // New records get creation and change timestamps, the current user id, and an
                    // active flag forced to true.
                    Args.Data.erstellt_am = DateTime.Now;
                    Args.Data.mutierer = userid;
                    Args.Data.mutiert_am = DateTime.Now;
                    Args.Data.aktiv = true;
                    // POST returns the stored record's ID; writing it back means the grid row and
                    // the later search in OnCompletedHandler both use that key.
                    Args.Data.ID = BerufController.POST(Args.Data);
                    Value = Args.Data.ID;
                }
                else
                {
                    // Edits only update mutierer and mutiert_am; erstellt_am keeps the value it
                    // was loaded with.
                    Args.Data.mutierer = userid;
                    Args.Data.mutiert_am = DateTime.Now;
                    BerufController.PUT(Args.Data);

                }
            }
        }

        /// <summary>
        /// Copmleted Handler
        /// </summary>
        /// <param name="Args"></param>
        /// <returns>void</returns>
        /// 
        public async Task OnCompletedHandler(Syncfusion.Blazor.Grids.ActionEventArgs<BWPMModels.Beruf> Args)
        {
            // copy the new/edited/ deleted record to griddata
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                // The row is found by its primary key ID, which was set by POST for new rows.
                await Grid.SetRowData(Args.Data.ID, Args.Data);

                Value = Args.Data.ID;
                // DataHandler leaves the grid on the page where it stopped and returns a row index
                // within that page. For example, if the record is row 3 of page 2, the grid stays
                // on page 2 and SelectRow(3) is called.
                double foundInd = await DataHandler();

                await Grid.SelectRow(foundInd);
            }
        }

        /// <summary>
        /// Starts true and is set to false by RowDataBoundHandler the first time the grid binds
        /// data.
        /// </summary>
        public bool Initial { get; set; } = true;


        /// <summary>
        /// Row Data bound handler
        /// </summary>
        /// <param name="args"></param>
        /// 
        public async void RowDataBoundHandler(Syncfusion.Blazor.Grids.BeforeDataBoundArgs<BWPMModels.Beruf> args)
        {
            Initial = false;
        }

        /// <summary>
        /// Datahandler
        /// </summary>
        /// <returns></returns>
        /// 
        public async Task<double> DataHandler()
        {
            // Uses integer division: 25 records with a page size of 12 give 25 / 12 = 2, plus 1,
            // so 3 pages are searched.
            int PageCount = GridData.Count / Grid.PageSettings.PageSize + 1;
            ContinuePaging = true;
            // Refreshes the grid and goes back to page 1, so the search starts from the first page
            // in the current sort order.
            Grid.Refresh();
            await Grid.GoToPage(1);
            // page count
            for (int p = 1; p <= PageCount; p++)
            {
                // Only the rows of the page currently shown are returned, which is why the loop
                // moves page by page.
                var records = await Grid.GetCurrentViewRecords();
                // rows in page
                for (int r = 0; r < Grid.PageSettings.PageSize; r++)
                {
                    // The check against records.Count protects the last page, which can hold fewer
                    // rows than PageSize.
                    if (r < records.Count && records[r].ID == Value)
                    {
                        foundrow = r;
                        ContinuePaging = false;
                        break;
                    }
                }
                if (ContinuePaging)
                {
                    // if page is last page ==> the search ends
                    if (p >= PageCount)
                    {
                        // Stops on the last page without moving further; the grid stays there and
                        // foundrow keeps its previous value.
                        break;
                    }
                    // Page numbers are 1-based, so the next page is p + 1.
                    await Grid.GoToPage(p + 1);
                }
                else
                {
                    // Break if record is found
                    return foundrow;
                }
            }
            // Reached only when no page held Value; the caller then selects whatever index
            // foundrow already held, 0 if it was never set.
            return foundrow;
        }
    }
}
