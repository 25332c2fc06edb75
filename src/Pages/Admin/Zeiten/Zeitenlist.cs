/*
 * Shows the Zeiten records in a pageable, sortable Syncfusion grid that is built by hand as a
 * render tree, and writes each change through ZeitenController. The grid data is loaded once at
 * initialization. After each render the user id is read from session storage, or taken from the
 * first claim and stored there. On a dialog save, the begin handler first stamps the audit fields
 * and posts or puts the record; the complete handler then updates the row, pages to it and selects
 * it. A refresh renumbers reihenfolge for the rows on the current page.
 */
using BlazorApp.Controller;
using BWPMModels;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Action = Syncfusion.Blazor.Grids.Action;

namespace BlazorApp.Pages.Admin.Zeiten
{
[Route("/Admin/Zeiten/ZeitenList")]
    public class Zeitenlist : ListBase
    {

  /// <summary>
  /// ID of the most recently saved row. On add the begin handler sets it from POST's result, the
  /// complete handler sets it again, and DataHandler searches the pages for it.
  /// </summary>
  public int Value;
 
        /// <summary>
        /// 0-based index, within its page, of the row DataHandler last found. It keeps that value
        /// when a later search finds nothing.
        /// </summary>
        public int foundrow;

        [Inject] private ISessionStorageService sessionStorage { get; set; }

        /// <summary>
        /// Filled in OnAfterRenderAsync and written into mutierer on every save, so it stays empty
        /// until a render has completed.
        /// </summary>
        private string userid = "";

        // Define variables for SfGrid component
        private SfGrid<BWPMModels.Zeiten> Grid { get; set; }
        // Define the data to be rendered in grid
        public List<BWPMModels.Zeiten> GridData { get; set; }
        public List<BWPMModels.Zeiten> Zeitens { get; set; }

        public static int? pkey { get; set; }

        /// <summary>
        /// Starts true and is cleared by RowDataBoundHandler once the grid has bound data.
        /// </summary>
        public bool Initial { get; set; } = true;

        /// <summary>
        /// Set back to true at the start of each DataHandler search and cleared when the target row
        /// is found.
        /// </summary>
        public bool ContinuePaging = true;
        public bool InitialRender { get; set; }


        /// <summary>
        /// Builds the page without Razor markup, so each frame carries its own sequence number.
        /// Inner fragments start again at 0 because each RenderFragment has its own sequence space.
        /// Keep the numbers fixed and unique within each builder when adding attributes, or diffing
        /// between renders can pair the wrong frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>Zeiten</h1>\r\n\r\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "col-lg-12 control-section");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "content-wrapper");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");

            // The grid is bound to GridData and offers adding and editing from its toolbar, in a
            // dialog. Deleting is turned off.
            builder.OpenComponent<SfGrid<BWPMModels.Zeiten>>(7);
            builder.AddAttribute(8, "DataSource", GridData);
            builder.AddAttribute(9, "AllowPaging", true);
            builder.AddAttribute(10, "AllowSorting", true);
            builder.AddAttribute(11, "AllowFiltering", true);
            builder.AddAttribute(12, "Toolbar", new List<string>() { "Add", "Edit", "Update", "Cancel" });
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridEditSettings>(0);
                gridContent.AddAttribute(1, "AllowAdding", true);
                gridContent.AddAttribute(2, "AllowDeleting", false);
                gridContent.AddAttribute(3, "AllowEditing", true);
                gridContent.AddAttribute(4, "Mode", EditMode.Dialog);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridEvents<BWPMModels.Zeiten>>(5);
                // The begin handler writes to the database before the grid commits the edit, and
                // the complete handler moves to the saved row afterwards.
                gridContent.AddAttribute(6, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.Zeiten>>(this, OnBeginHandler));
                gridContent.AddAttribute(7, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.Zeiten>>(this, OnCompletedHandler));
                gridContent.AddAttribute(8, "OnDataBound", EventCallback.Factory.Create<BeforeDataBoundArgs<BWPMModels.Zeiten>>(this, RowDataBoundHandler));
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(9);
                gridContent.AddAttribute(10, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(0);
                    columns.AddAttribute(1, "Field", "ID");
                    columns.AddAttribute(2, "HeaderText", "ID");
                    // ID is the primary key that SetRowData looks rows up by; on add its value
                    // comes from POST.
                    columns.AddAttribute(3, "IsIdentity", true);
                    columns.AddAttribute(4, "IsPrimaryKey", true);
                    columns.AddAttribute(5, "Width", "100");
                    columns.AddAttribute(6, "Visible", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(7);
                    columns.AddAttribute(8, "Field", "bezeichnung");
                    columns.AddAttribute(9, "HeaderText", "Bezeichnung");
                    columns.AddAttribute(10, "Width", "100");
                    columns.AddAttribute(11, "Visible", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(12);
                    columns.AddAttribute(13, "Field", "beschreibung");
                    columns.AddAttribute(14, "HeaderText", "Beschreibung");
                    columns.AddAttribute(15, "Width", "100");
                    columns.AddAttribute(16, "Visible", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(17);
                    columns.AddAttribute(18, "Field", "reihenfolge");
                    columns.AddAttribute(19, "HeaderText", "Reihenfolge");
                    columns.AddAttribute(20, "Width", "100");
                    columns.AddAttribute(21, "Visible", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(22);
                    columns.AddAttribute(23, "Field", "aktiv");
                    columns.AddAttribute(24, "HeaderText", "Aktiv");
                    columns.AddAttribute(25, "Width", "100");
                    columns.AddAttribute(26, "Visible", true);
                    columns.AddAttribute(27, "DisplayAsCheckBox", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(28);
                    // The audit columns erstellt_am, mutiert_am and mutierer are hidden, and the
                    // begin handler fills them on save.
                    columns.AddAttribute(29, "Field", "erstellt_am");
                    columns.AddAttribute(30, "HeaderText", "Erstellt_am");
                    columns.AddAttribute(31, "Width", "100");
                    columns.AddAttribute(32, "Visible", false);
                    columns.AddAttribute(33, "Format", "d");
                    columns.AddAttribute(34, "Type", ColumnType.Date);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(35);
                    columns.AddAttribute(36, "Field", "mutiert_am");
                    columns.AddAttribute(37, "HeaderText", "Mutiert_am");
                    columns.AddAttribute(38, "Width", "100");
                    columns.AddAttribute(39, "Visible", false);
                    columns.AddAttribute(40, "Format", "d");
                    columns.AddAttribute(41, "Type", ColumnType.Date);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(42);
                    columns.AddAttribute(43, "Field", "mutierer");
                    columns.AddAttribute(44, "HeaderText", "Mutierer");
                    columns.AddAttribute(45, "Width", "100");
                    columns.AddAttribute(46, "Visible", false);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(47);
                    columns.AddAttribute(48, "Field", "oeffentlich");
                    columns.AddAttribute(49, "HeaderText", "Oeffentlich");
                    columns.AddAttribute(50, "Width", "100");
                    columns.AddAttribute(51, "Visible", true);
                    columns.AddAttribute(52, "DisplayAsCheckBox", true);
                    // New rows start with oeffentlich checked.
                    columns.AddAttribute(53, "DefaultValue", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(54);
                    columns.AddAttribute(55, "Field", "mandantnr");
                    columns.AddAttribute(56, "HeaderText", "Mandantnr");
                    columns.AddAttribute(57, "Width", "100");
                    columns.AddAttribute(58, "Visible", false);
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // Stores the grid instance in Grid once it has rendered. The handlers call paging and
            // row methods on it, so they depend on this capture.
            builder.AddComponentReferenceCapture(14, value => Grid = (SfGrid<BWPMModels.Zeiten>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // Loads all records once at initialization; GridData isn't reassigned anywhere else in
            // this class.
            GridData = ZeitenController.GetAllData();

        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, not only the first. A UserID already in session storage
            // skips the claim lookup.
            userid = await sessionStorage.GetItemAsync<string>("UserID");
            if (userid == null)
            {
                // Otherwise the id is the value of the user's first claim, or null when there are
                // no claims, and it is saved to session storage for later renders.
                AuthenticationState authstate = await authenticationStateTask;
                  string claimValue = authstate.User.Claims.FirstOrDefault()?.Value;
                  var user = authstate.User;

                  if (user.Identity.IsAuthenticated)

                  {
                      await sessionStorage.SetItemAsync("UserID", claimValue);

                  }
                  else

                    {

                        await sessionStorage.SetItemAsync("UserID", claimValue);

                    }
                    // The stored id is the one the save handlers stamp, from this render on.
                    userid = claimValue;
            }

        }
    

        private async Task OnBeginHandler(ActionEventArgs<BWPMModels.Zeiten> Args)
        {
            if (Args.RequestType == Action.Save)
            {
                // An add sets both timestamps to now, marks the row active and takes the ID that
                // POST returns. This way the grid row carries the database key before
                // OnCompletedHandler looks it up.
                if (Args.Action == "Add")
                {
                    Args.Data.erstellt_am = DateTime.Now;
                    Args.Data.mutierer = userid;
                    Args.Data.mutiert_am = DateTime.Now;
                    Args.Data.aktiv = true;
                    Args.Data.ID = ZeitenController.POST(Args.Data);

                    Value = Args.Data.ID;
                }
                else
                {
                    // An edit only restamps mutierer and mutiert_am, so erstellt_am keeps its
                    // earlier value; PUT writes the whole record.
                    Args.Data.mutierer = userid?.ToString();
                    Args.Data.mutiert_am = DateTime.Now;
                    ZeitenController.PUT(Args.Data);

                }

            }

        }

        public async Task OnCompletedHandler(ActionEventArgs<BWPMModels.Zeiten> Args)
        {
            if (Args.RequestType == Action.Refresh)
            {

                // Only the records of the current view are renumbered, in the order shown; a
                // later page goes on from the rows of the pages before it.
                List<BWPMModels.Zeiten> viewRecords = await Grid.GetCurrentViewRecords();

                // Example: on page 3 with 12 rows a page, numbering starts at (3 - 1) * 12 + 1 =
                // 25.
                int zaehler = (Grid.PageSettings.CurrentPage - 1) * Grid.PageSettings.PageSize + 1;
                foreach (BWPMModels.Zeiten orderrow in viewRecords)
                {
                    // Each row's sequence number is its 1-based position in the whole view, written
                    // back with PUT one row at a time.
                    orderrow.reihenfolge = zaehler;
                    ZeitenController.PUT(orderrow);
                    zaehler = zaehler + 1;
                    Grid.Refresh();
                }
            }

            if (Args.RequestType == Action.Save)
            {
                // SetRowData updates the shown row by its primary key, which for an add is the ID
                // that POST returned.
                await Grid.SetRowData(Args.Data.ID, Args.Data);

                Value = Args.Data.ID;
                // DataHandler pages to the row with this ID and returns its index on that page,
                // which SelectRow takes as a double.
                double pagerow = await DataHandler();

                await Grid.SelectRow(pagerow);
            }
        }

        /// <summary>
        /// Fires on data binding and only clears Initial.
        /// </summary>
        public async void RowDataBoundHandler(BeforeDataBoundArgs<BWPMModels.Zeiten> args)
        {

            Initial = false;

        }

        public async Task<double> DataHandler()

        {
            // Integer division plus one: 25 rows at 12 a page gives 25 / 12 + 1 = 3 pages.
            int pageCount = (GridData.Count / Grid.PageSettings.PageSize) + 1;
            ContinuePaging = true;


            Grid.Refresh();

            // Starting from page 1 makes the search independent of the page shown before the save.
            await Grid.GoToPage(1);

            // Pages through the grid one page at a time until the row whose ID equals Value
            // appears. After the last page the search ends, for a row that no page shows.
            for (int i = 1; i <= pageCount; i++)
            {
                List<BWPMModels.Zeiten> records = await Grid.GetCurrentViewRecords();

                for (int p = 0; p < Grid.PageSettings.PageSize; p++)
                {
                    // The last page may hold fewer rows than PageSize, so positions past the
                    // returned records are skipped.
                    if (p < records.Count)

                    {
                        if (records[p].ID == Value)
                        {
                            // This is the position on the current page, not in the whole data set.
                            // The grid stays on this page, so SelectRow picks the right row.
                            foundrow = p;

                            ContinuePaging = false;


                            break;

                        }
                    }

                }
                if (ContinuePaging)

                {
                    // On the last counted page the loop stops instead of moving past pageCount,
                    // and foundrow keeps whatever it held before.
                    if (i >= pageCount)
                    {
                        break;

                    }
                    await Grid.GoToPage(i + 1);
                }
                else

                {

                    return foundrow;

                }

            }
            // Reached when no page held the row. It returns the earlier foundrow, which is 0 if no
            // search has ever found one.
            return foundrow;
        }
    }
}
