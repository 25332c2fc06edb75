/*
 * Shows every Klassentyp record in an editable, paged Syncfusion grid, built by hand as a render
 * tree. The page loads all rows once when it is initialized. After each render it makes sure a
 * user id is held in session storage. When the grid saves a row, the begin handler stamps audit
 * fields and posts new rows or puts edited ones through KlassentypController. The complete handler
 * then writes the row back into the grid, pages through it to find that row's ID and selects it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Security.Claims;
using System.Linq;
using System;
using Microsoft.AspNetCore.Components.Authorization;
using Syncfusion.Blazor.Grids;
using BWPMModels;
using BlazorApp.Controller;

namespace BlazorApp.Pages.Admin.KlassenTyp
{
    [Route("/Admin/Klassentyp/KlassentypList")]
    public class KlassentypList : ListBase
    {
        #region Eigenschaften

        /// <summary>
        /// Cleared by the first data-bound event and not read anywhere else in this class.
        /// </summary>
        public bool Initial { get; set; } = true;

        [Inject] private Blazored.SessionStorage.ISessionStorageService sessionStorage { get; set;}

        /// <summary>
        /// The user id stamped into mutierer on save. It stays empty until OnAfterRenderAsync has
        /// run.
        /// </summary>
        private string userid = "";

        /// <summary>
        /// Set by the component reference capture in BuildRenderTree, so it is null until the grid
        /// has rendered once. The save handlers depend on it.
        /// </summary>
        private SfGrid<Klassentyp> Grid { get; set; }

        public List<Klassentyp> GridData { get; set; }

        public List<Klassentyp> Klassentyps { get; set; }

        static public int? pkey {get; set;}

        public bool InitialRender { get; set; }

        /// <summary>
        /// ID of the row most recently saved. DataHandler searches the grid pages for it.
        /// </summary>
        public int Value = 0;

        /// <summary>
        /// Index of the matched row within its page, not within the whole list. It keeps its old
        /// value when a search finds nothing.
        /// </summary>
        public int foundrow = 0;

        public bool ContinuePaging = true;

        #endregion

        #region Layout

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>Klassentyp</h1>\r\n\r\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "col-lg-12 control-section");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "content-wrapper");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");

            // The grid's DataSource is GridData, so the grid shows whatever OnInitialized loaded.
            builder.OpenComponent<SfGrid<Klassentyp>>(7);
            builder.AddAttribute(8, "DataSource", GridData);
            builder.AddAttribute(9, "AllowPaging", true);
            builder.AddAttribute(10, "AllowSorting", true);
            builder.AddAttribute(11, "Toolbar", new List<string>() { "Add", "Edit", "Update", "Cancel" });
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildGridContent);
            // Runs after the grid is created and gives the page its handle to the grid for
            // SetRowData, GoToPage and SelectRow.
            builder.AddComponentReferenceCapture(13, component => Grid = (SfGrid<Klassentyp>)component);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridPageSettings>(0);
            builder.AddAttribute(1, "PageCount", 5);
            builder.AddAttribute(2, "PageSizes", true);
            builder.CloseComponent();

            // Rows are edited in a dialog. Deleting is turned off, so the grid only ever sends add
            // and edit saves to the handlers.
            builder.OpenComponent<GridEditSettings>(3);
            builder.AddAttribute(4, "AllowAdding", true);
            builder.AddAttribute(5, "AllowDeleting", false);
            builder.AddAttribute(6, "AllowEditing", true);
            builder.AddAttribute(7, "Mode", EditMode.Dialog);
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<Klassentyp>>(8);
            builder.AddAttribute(9, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<Klassentyp>>(this, OnBeginHandler));
            builder.AddAttribute(10, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<Klassentyp>>(this, OnCompletedHandler));
            builder.AddAttribute(11, "OnDataBound", EventCallback.Factory.Create<BeforeDataBoundArgs<Klassentyp>>(this, RowDataBoundHandler));
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(12);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            // Selection checkbox column with no Field, so it binds no data.
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Type", ColumnType.CheckBox);
            builder.AddAttribute(2, "AllowFiltering", false);
            builder.AddAttribute(3, "AllowSorting", false);
            builder.AddAttribute(4, "Width", "60");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(5);
            // Field strings bind by property name and must match Klassentyp's members exactly, as
            // the handler does with erstellt_am or mutierer.
            builder.AddAttribute(6, "Field", "ID");
            builder.AddAttribute(7, "HeaderText", "Id");
            builder.AddAttribute(8, "IsPrimaryKey", true);
            // The key cannot be typed in the add dialog. OnBeginHandler fills it from the ID that
            // POST returns.
            builder.AddAttribute(9, "AllowAdding", false);
            builder.AddAttribute(10, "Width", "60");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(11);
            builder.AddAttribute(12, "Field", "bezeichnung");
            builder.AddAttribute(13, "HeaderText", "Bezeichnung");
            builder.AddAttribute(14, "Width", "100");
            builder.AddAttribute(15, "Visible", true);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(16);
            builder.AddAttribute(17, "Field", "aktiv");
            builder.AddAttribute(18, "HeaderText", "Aktiv");
            builder.AddAttribute(19, "Width", "100");
            builder.AddAttribute(20, "Visible", true);
            builder.AddAttribute(21, "DisplayAsCheckBox", true);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(22);
            builder.AddAttribute(23, "Field", "erstellt_am");
            builder.AddAttribute(24, "HeaderText", "Erstellt_am");
            builder.AddAttribute(25, "Width", "100");
            builder.AddAttribute(26, "Visible", true);
            builder.AddAttribute(27, "Format", "d");
            builder.AddAttribute(28, "Type", ColumnType.Date);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(29);
            builder.AddAttribute(30, "Field", "mutiert_am");
            builder.AddAttribute(31, "HeaderText", "Mutiert_am");
            builder.AddAttribute(32, "Width", "100");
            builder.AddAttribute(33, "Visible", true);
            builder.AddAttribute(34, "Format", "d");
            builder.AddAttribute(35, "Type", ColumnType.Date);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(36);
            builder.AddAttribute(37, "Field", "mutierer");
            builder.AddAttribute(38, "HeaderText", "Mutierer");
            builder.AddAttribute(39, "Width", "100");
            builder.AddAttribute(40, "Visible", true);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(41);
            builder.AddAttribute(42, "Field", "mandantID");
            builder.AddAttribute(43, "HeaderText", "Mandantid");
            builder.AddAttribute(44, "Width", "100");
            builder.AddAttribute(45, "Visible", true);
            builder.CloseComponent();
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Loads the full list once. Later saves change the grid's rows through SetRowData, not by
        /// reloading this list.
        /// </summary>
        protected override void OnInitialized()
        {
            GridData = KlassentypController.GetAllData();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render. The claim lookup below only happens while session storage
            // has no UserID.
            userid = await sessionStorage.GetItemAsync<string>("UserID");
            if (userid == null)
            {
                AuthenticationState authState = await authenticationStateTask;
                // Takes the value of the first claim, whatever its type. If the user has no claims
                // this is null, and null is what gets stored.
                string claimValue = authState.User.Claims.FirstOrDefault()?.Value;
                ClaimsPrincipal user = authState.User;
                if (user.Identity.IsAuthenticated)
                {
                    // Both branches store the same value, so being signed in or not changes
                    // nothing here.
                    await sessionStorage.SetItemAsync<string>("UserID", claimValue);
                }
                else
                {
                    await sessionStorage.SetItemAsync<string>("UserID", claimValue);
                }
                // The stored id is the one the save handlers stamp, from this render on.
                userid = claimValue;
            }
        }

        /// <summary>
        /// Runs before the grid commits a save, so the audit fields set here go into the data the
        /// grid saves.
        /// </summary>
        private async Task OnBeginHandler(ActionEventArgs<Klassentyp> Args)
        {
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                // New rows are marked active and get created, changed and changer values. The
                // database ID from POST replaces the grid's empty key.
                if (Args.Action == "Add")
                {
                    Args.Data.erstellt_am = DateTime.Now;
                    Args.Data.mutierer = userid;
                    Args.Data.mutiert_am = DateTime.Now;
                    Args.Data.aktiv = true;
                    Args.Data.ID = KlassentypController.POST(Args.Data);
                    Value = Args.Data.ID;
                }
                else
                {
                    // Edits only refresh the changer and change time. erstellt_am and aktiv keep
                    // the values from the dialog.
                    Args.Data.mutierer = userid?.ToString();
                    Args.Data.mutiert_am = DateTime.Now;
                    KlassentypController.PUT(Args.Data);
                }
            }
        }

        public async Task OnCompletedHandler(ActionEventArgs<Klassentyp> Args)
        {
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                // Puts the saved data, including the ID from POST, back into the row with that
                // key. DataHandler then finds the page row to select.
                await Grid.SetRowData(Args.Data.ID, Args.Data);
                Value = Args.Data.ID;
                double rowIndex = await DataHandler();
                // rowIndex is an index within the page DataHandler left showing, which is the page
                // that held the match.
                await Grid.SelectRow(rowIndex);
            }
        }

        public async void RowDataBoundHandler(BeforeDataBoundArgs<Klassentyp> args)
        {
            if (Initial)
            {
                Initial = false;
            }
        }

        /// <summary>
        /// Goes back to page 1 and scans each page's current view records for Value, turning pages
        /// until it finds the row. Example: 30 rows, page size 12, match at position 5 on page 3.
        /// PageCount is 30/12+1 = 3, pages 1 and 2 have no match, then page 3 returns 5.
        /// </summary>
        public async Task<double> DataHandler()
        {
            // Integer division plus one. 23 rows at 10 per page gives 3 pages. 20 rows also gives
            // 3, so the last pass may find no rows.
            int PageCount = GridData.Count / Grid.PageSettings.PageSize + 1;
            ContinuePaging = true;
            Grid.Refresh();
            await Grid.GoToPage(1);
            for (int i = 1; i <= PageCount; i++)
            {
                List<Klassentyp> rows = await Grid.GetCurrentViewRecords();
                for (int r = 0; r < Grid.PageSettings.PageSize; r++)
                {
                    // The r < rows.Count check keeps a short last page from being indexed past its
                    // end.
                    if (r < rows.Count && rows[r].ID == Value)
                    {
                        foundrow = r;
                        ContinuePaging = false;
                        break;
                    }
                }
                if (ContinuePaging)
                {
                    // Stops on the last computed page so GoToPage is never asked for a page past
                    // PageCount.
                    if (i >= PageCount)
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
            // Reached when no page holds Value. It returns the foundrow left over from an earlier
            // search, or 0 if no search has matched yet.
            return foundrow;
        }

        #endregion
    }
}
