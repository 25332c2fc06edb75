/*
 * Shows all Schulhaus records in a paged, sortable Syncfusion grid that adds and edits rows in a
 * dialog, with the render tree built in code. Records are loaded through SchulhausController when
 * the component initializes and bound as the grid's data source. Before a save, OnBeginHandler
 * stamps audit fields with the user id read from session storage and writes the record through the
 * controller. After the save, OnCompletedHandler updates the grid row and uses DataHandler to page
 * through the grid until the saved ID is found, then selects that row. Value carries the saved ID
 * between these handlers, and foundrow carries the row position back.
 */
using Blazored.SessionStorage;
using BlazorApp.Controller;
using BWPMModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Action = Syncfusion.Blazor.Grids.Action;

namespace BlazorApp.Pages.Admin.Schulhaus
{
    [Route("/Admin/Schulhaus/SchulhausList")]
    public class SchulhausList : ListBase
    {
        #region Declarations

        /// <summary>
        /// Provided by dependency injection; it holds the user id under the key UserID for the
        /// browser session.
        /// </summary>
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }

        /// <summary>
        /// Refreshed after each render, and the save handlers copy it into mutierer, so a save
        /// before the first render completes uses the empty string.
        /// </summary>
        private string userid = "";

        /// <summary>
        /// Set by the reference capture in BuildRenderTree and null until the grid has rendered;
        /// OnCompletedHandler and DataHandler call methods on it.
        /// </summary>
        private SfGrid<BWPMModels.Schulhaus> Grid { get; set; }

        /// <summary>
        /// DataHandler uses its Count to work out how many pages to search.
        /// </summary>
        public List<BWPMModels.Schulhaus> GridData { get; set; }

        /// <summary>
        /// Cleared by RowDataBoundHandler once the grid has bound its data.
        /// </summary>
        public bool Initial { get; set; } = true;

        public List<BWPMModels.Schulhaus> Schulhauss { get; set; }

        public static int? pkey { get; set; }

        public bool InitialRender { get; set; }

        /// <summary>
        /// DataHandler resets this to true at the start of each search and clears it when the row
        /// is found.
        /// </summary>
        public bool ContinuePaging = true;

        /// <summary>
        /// ID of the most recently saved record; both save handlers set it, and DataHandler
        /// searches for it.
        /// </summary>
        public int Value;
        /// <summary>
        /// Zero-based position of that record on the grid page where it was found, not its index in
        /// GridData.
        /// </summary>
        public int foundrow;
        #endregion

        #region Layout
        /// <summary>
        /// Blazor diffs the tree by these sequence numbers, so they must stay fixed for each call
        /// site when the layout is changed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>Schulhaus</h1>\r\n\r\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "col-lg-12 control-section");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "content-wrapper");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");

            builder.OpenComponent<SfGrid<BWPMModels.Schulhaus>>(7);
            builder.AddAttribute(8, "DataSource", GridData);
            builder.AddAttribute(9, "AllowPaging", true);
            builder.AddAttribute(10, "AllowSorting", true);
            // The toolbar has no Delete button, which matches AllowDeleting being false in the
            // edit settings.
            builder.AddAttribute(11, "Toolbar", new List<string> { "Add", "Edit", "Update", "Cancel" });
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildGridContent);
            builder.AddComponentReferenceCapture(13, component => Grid = (SfGrid<BWPMModels.Schulhaus>)component);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridPageSettings>(0);
            // PageCount sets how many page links the pager shows, not the page size; with
            // PageSizes the user can change the size, and DataHandler reads it when it runs.
            builder.AddAttribute(1, "PageCount", 5);
            builder.AddAttribute(2, "PageSizes", true);
            builder.CloseComponent();

            builder.OpenComponent<GridEditSettings>(3);
            builder.AddAttribute(4, "AllowAdding", true);
            builder.AddAttribute(5, "AllowDeleting", false);
            builder.AddAttribute(6, "AllowEditing", true);
            builder.AddAttribute(7, "Mode", EditMode.Dialog);
            builder.CloseComponent();

            builder.OpenComponent<GridEvents<BWPMModels.Schulhaus>>(8);
            // These callbacks connect the grid's save cycle to OnBeginHandler before the save and
            // OnCompletedHandler after it.
            builder.AddAttribute(9, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.Schulhaus>>(this, OnBeginHandler));
            builder.AddAttribute(10, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.Schulhaus>>(this, OnCompletedHandler));
            builder.AddAttribute(11, "OnDataBound", EventCallback.Factory.Create<BeforeDataBoundArgs<BWPMModels.Schulhaus>>(this, RowDataBoundHandler));
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(12);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private static void BuildColumns(RenderTreeBuilder builder)
        {
            // An unbound checkbox column used for row selection.
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Type", ColumnType.CheckBox);
            builder.AddAttribute(2, "AllowFiltering", false);
            builder.AddAttribute(3, "AllowSorting", false);
            builder.AddAttribute(4, "Width", "60");
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(5);
            builder.AddAttribute(6, "Field", "ID");
            builder.AddAttribute(7, "HeaderText", "Id");
            // SetRowData in OnCompletedHandler finds rows by this key, and because AllowAdding is
            // false the ID is left out of the add dialog, since POST supplies it.
            builder.AddAttribute(8, "IsPrimaryKey", true);
            builder.AddAttribute(9, "AllowAdding", false);
            builder.AddAttribute(10, "Width", "60");
            builder.CloseComponent();

            // Field names must match the Schulhaus property names for binding; the third argument
            // hides the sort and audit columns without removing them.
            AddDataColumn(builder, "bezeichnung", "Bezeichnung", true);
            AddDataColumn(builder, "strasse", "Strasse", true);
            AddDataColumn(builder, "plz", "Plz", true);
            AddDataColumn(builder, "ort", "Ort", true);
            AddDataColumn(builder, "telefon", "Telefon", true);
            AddDataColumn(builder, "sort", "Sort", false);
            AddDataColumn(builder, "aktiv", "Aktiv", true, displayAsCheckBox: true);
            AddDataColumn(builder, "erstellt_am", "Erstellt_am", false, isDate: true);
            AddDataColumn(builder, "mutiert_am", "Mutiert_am", false, isDate: true);
            AddDataColumn(builder, "mutierer", "Mutierer", false);
            AddDataColumn(builder, "mandantnr", "Mandantnr", false);
        }

        private static void AddDataColumn(RenderTreeBuilder builder, string field, string headerText, bool visible, bool displayAsCheckBox = false, bool isDate = false)
        {
            // Each call opens and closes its own component frame, so the same sequence numbers can
            // be reused for every column; the optional attributes are added only when their flags
            // are set.
            builder.OpenComponent<GridColumn>(20);
            builder.AddAttribute(21, "Field", field);
            builder.AddAttribute(22, "HeaderText", headerText);
            builder.AddAttribute(23, "Width", "100");
            builder.AddAttribute(24, "Visible", visible);
            if (displayAsCheckBox)
            {
                builder.AddAttribute(25, "DisplayAsCheckBox", true);
            }
            if (isDate)
            {
                // "d" is the .NET short date pattern, so these columns show the date without the
                // time.
                builder.AddAttribute(26, "Format", "d");
                builder.AddAttribute(27, "Type", ColumnType.Date);
            }
            builder.CloseComponent();
        }
        #endregion

        #region Methods
        protected override void OnInitialized()
        {
            // This runs before the first render, so GridData is already filled when
            // BuildRenderTree binds it.
            GridData = SchulhausController.GetAllData();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, so userid is read from session storage again each time.
            userid = await sessionStorage.GetItemAsync<string>("UserID");

            if (userid == null)
            {
                AuthenticationState authState = await authenticationStateTask;
                // When nothing is stored yet, the value of the user's first claim is used, or null
                // if there are no claims.
                var uid = authState.User.Claims.FirstOrDefault()?.Value;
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
        private async Task OnBeginHandler(ActionEventArgs<BWPMModels.Schulhaus> Args)
        {
            // Only save requests are handled; other grid actions pass through unchanged.
            if (Args.RequestType == Action.Save)
            {
                if (Args.Action == "Add")
                {
                    // A new record gets creation and change stamps and is marked active. It also
                    // receives the ID returned by POST before the grid finishes the save, so the
                    // grid row carries the stored ID.
                    Args.Data.erstellt_am = System.DateTime.Now;
                    Args.Data.mutierer = userid;
                    Args.Data.mutiert_am = System.DateTime.Now;
                    Args.Data.aktiv = true;
                    Args.Data.ID = SchulhausController.POST(Args.Data);
                    Value = Args.Data.ID;
                }
                else
                {
                    // An edit changes only the change stamp before PUT, so erstellt_am and aktiv
                    // keep the values from the dialog.
                    Args.Data.mutierer = userid?.ToString();
                    Args.Data.mutiert_am = System.DateTime.Now;
                    SchulhausController.PUT(Args.Data);
                }
            }
        }

        public async Task OnCompletedHandler(ActionEventArgs<BWPMModels.Schulhaus> Args)
        {

            if (Args.RequestType == Action.Save)
            {
                // SetRowData replaces the row whose primary key equals ID. Value is set again here
                // so the search also works after an edit, which never sets it in OnBeginHandler.
                await this.Grid.SetRowData(Args.Data.ID, Args.Data);
                Value = Args.Data.ID;
                double rowIndex = await this.DataHandler();
                // The returned index is a position within the page the grid is now showing, which
                // is the page where DataHandler stopped.
                await this.Grid.SelectRow(rowIndex);
            }
        }

        public async void RowDataBoundHandler(BeforeDataBoundArgs<BWPMModels.Schulhaus> args)
        {
            // Records that the grid has bound data at least once.
            Initial = false;

        }

        /// <summary>
        /// Pages through the grid from page 1, looking for the row whose ID equals Value, and
        /// returns its position on the page where the search stops.
        /// </summary>
        public async Task<double> DataHandler()
        {
            // For example, 23 records with a page size of 12 give 23 / 12 + 1 = 2 pages, and the
            // 15th record overall is found on page 2 with foundrow 2.
            var PageCount = this.GridData.Count / this.Grid.PageSettings.PageSize + 1;
            ContinuePaging = true;
            // Refreshing and then jumping to page 1 starts the scan from the first page in the
            // grid's current order.
            this.Grid.Refresh();
            await this.Grid.GoToPage(1);
            for (int i = 1; i <= PageCount; i++)
            {
                // Only the rows on the displayed page are returned; the last page can hold fewer
                // rows than the page size, so the bounds check below is needed.
                List<BWPMModels.Schulhaus> data = await this.Grid.GetCurrentViewRecords();
                for (int rows = 0; rows < this.Grid.PageSettings.PageSize; rows++)
                {
                    if (rows < data.Count)
                    {
                        if (data[rows].ID == Value)
                        {
                            foundrow = rows;
                            ContinuePaging = false;
                            break;
                        }
                    }
                }
                if (ContinuePaging)
                {
                    // After the last page the search ends.
                    if (i >= PageCount)
                    {
                        break;
                    }
                    // This moves the visible grid itself, so the user sees the pages change during
                    // the search.
                    await this.Grid.GoToPage(i + 1);
                }
                else
                {
                    return foundrow;
                }

            }
            // If no row matched, foundrow keeps whatever value it held before this call.
            return foundrow;
        }
        #endregion
    }
}
