/*
 * Shows the Optionen records in an editable, pageable Syncfusion grid and writes saves back
 * through OptionenController. OnInitialized loads all records into GridData, which BuildRenderTree
 * binds as the grid's data source. After each render, the user id is read from session storage, or
 * taken from the authentication state's first claim and stored there, so the save handlers can
 * stamp it as mutierer. On a grid save, OnBeginHandler fills the audit fields and posts or puts
 * the record. OnCompletedHandler then updates the row and uses DataHandler to page to the saved
 * record and select it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BWPMModels;
using BlazorApp.Controller;
using Blazored.SessionStorage;


namespace BlazorApp.Pages.Admin.Optionen
{
    [Route("/Admin/Optionen/OptionenList")]
    public class OptionenList : ListBase
    {
        /// <summary>
        /// Session storage holds the "UserID" entry, so the claim lookup in OnAfterRenderAsync runs
        /// only while that entry is missing.
        /// </summary>
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }

        /// <summary>
        /// Starts empty and is filled only after a render, so a save handled before the first
        /// OnAfterRenderAsync finishes stamps the empty string as mutierer.
        /// </summary>
        private string userid = "";


        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree; it is null until the grid has been
        /// rendered once, and the save-complete handler and DataHandler depend on it.
        /// </summary>
        SfGrid<BWPMModels.Optionen> Grid;
        public List<BWPMModels.Optionen> GridData { get; set; }
        public List<BWPMModels.Optionen> Optionens { get; set; }
        public static int? pkey { get; set; }

        /// <summary>
        /// ID of the most recently saved record, which DataHandler searches for across the grid
        /// pages.
        /// </summary>
        public int Value;
        public bool Initial { get; set; } = true;
        /// <summary>
        /// ContinuePaging is DataHandler's loop flag; foundrow holds the index of the match within
        /// its page, not within the whole list.
        /// </summary>
        public bool ContinuePaging = true;
        public int foundrow = 0;
        public bool InitialRender { get; set; }

        /// <summary>
        /// The sequence numbers are fixed literals so Blazor's diffing can match each frame to the
        /// same source position between renders; they must stay unique and unchanged when
        /// attributes are edited.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>Optionen</h1>\r\n\r\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "col-lg-12 control-section");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "content-wrapper");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");

            builder.OpenComponent<SfGrid<BWPMModels.Optionen>>(7);
            // GridData is filled in OnInitialized, which runs before this first render, so the
            // grid always binds to the loaded list.
            builder.AddAttribute(8, "DataSource", GridData);
            builder.AddAttribute(9, "AllowPaging", true);
            builder.AddAttribute(10, "AllowSorting", true);
            // No Delete button is offered, which matches AllowDeleting being false below.
            builder.AddAttribute(11, "Toolbar", new List<string>() { "Add", "Edit", "Update", "Cancel" });
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridPageSettings>(13);
                gridContent.AddAttribute(14, "PageCount", 5);
                gridContent.AddAttribute(15, "PageSizes", true);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridEditSettings>(16);
                gridContent.AddAttribute(17, "AllowAdding", true);
                gridContent.AddAttribute(18, "AllowDeleting", false);
                gridContent.AddAttribute(19, "AllowEditing", true);
                // Editing and adding open a dialog, and its Save raises the Save request type that
                // both action handlers react to.
                gridContent.AddAttribute(20, "Mode", EditMode.Dialog);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridEvents<BWPMModels.Optionen>>(21);
                // OnActionBegin does the database write before the grid commits the edit;
                // OnActionComplete then repositions the grid on the saved row.
                gridContent.AddAttribute(22, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.Optionen>>(this, OnBeginHandler));
                gridContent.AddAttribute(23, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.Optionen>>(this, OnCompletedHandler));
                gridContent.AddAttribute(24, "OnDataBound", EventCallback.Factory.Create<BeforeDataBoundArgs<BWPMModels.Optionen>>(this, RowDataBoundHandler));
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(25);
                gridContent.AddAttribute(26, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(27);
                    columns.AddAttribute(28, "Type", ColumnType.CheckBox);
                    columns.AddAttribute(29, "AllowFiltering", false);
                    columns.AddAttribute(30, "AllowSorting", false);
                    columns.AddAttribute(31, "Width", "60");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(32);
                    columns.AddAttribute(33, "Field", "ID");
                    columns.AddAttribute(34, "HeaderText", "Id");
                    // ID is the key that SetRowData uses to find the row to replace after a save.
                    columns.AddAttribute(35, "IsPrimaryKey", true);
                    // ID cannot be typed when adding, because OnBeginHandler takes it from the
                    // value OptionenController.POST returns.
                    columns.AddAttribute(36, "AllowAdding", false);
                    columns.AddAttribute(37, "Width", "60");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(38);
                    columns.AddAttribute(39, "Field", "mandantnr");
                    columns.AddAttribute(40, "HeaderText", "Mandantnr");
                    columns.AddAttribute(41, "Width", "100");
                    columns.AddAttribute(42, "Visible", false);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(43);
                    columns.AddAttribute(44, "Field", "Bezeichnung");
                    columns.AddAttribute(45, "HeaderText", "Bezeichnung");
                    columns.AddAttribute(46, "Width", "100");
                    columns.AddAttribute(47, "Visible", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(48);
                    columns.AddAttribute(49, "Field", "inhalt");
                    columns.AddAttribute(50, "HeaderText", "Inhalt");
                    columns.AddAttribute(51, "Width", "200");
                    columns.AddAttribute(52, "Visible", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(53);
                    columns.AddAttribute(54, "Field", "erstellt_am");
                    columns.AddAttribute(55, "HeaderText", "Erstellt_am");
                    columns.AddAttribute(56, "Width", "400");
                    columns.AddAttribute(57, "Visible", false);
                    // "d" shows only the short date part of the timestamps.
                    columns.AddAttribute(58, "Format", "d");
                    columns.AddAttribute(59, "Type", ColumnType.Date);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(60);
                    columns.AddAttribute(61, "Field", "mutiert_am");
                    columns.AddAttribute(62, "HeaderText", "Mutiert_am");
                    columns.AddAttribute(63, "Width", "100");
                    columns.AddAttribute(64, "Visible", false);
                    columns.AddAttribute(65, "Format", "d");
                    columns.AddAttribute(66, "Type", ColumnType.Date);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(67);
                    columns.AddAttribute(68, "Field", "mutierer");
                    columns.AddAttribute(69, "HeaderText", "Mutierer");
                    columns.AddAttribute(70, "Width", "100");
                    columns.AddAttribute(71, "Visible", false);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(72);
                    columns.AddAttribute(73, "Field", "aktiv");
                    columns.AddAttribute(74, "HeaderText", "Aktiv");
                    columns.AddAttribute(75, "Width", "100");
                    columns.AddAttribute(76, "Visible", false);
                    columns.AddAttribute(77, "DisplayAsCheckBox", true);
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // Captures the rendered SfGrid instance into Grid, so the handlers can call paging,
            // refresh and selection methods on it.
            builder.AddComponentReferenceCapture(78, component => Grid = (SfGrid<BWPMModels.Optionen>)component);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            // Loads every record at once; paging and sorting are then done by the grid on this
            // in-memory list.
            GridData = OptionenController.GetAllData();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {

            // Runs after every render, not only the first; while the key exists, the stored value
            // simply replaces userid again.
            userid = await sessionStorage.GetItemAsync<string>("UserID");
                
            if (userid == null)
            {
                var authState = await authenticationStateTask;
                // Takes the value of whichever claim comes first; with no claims this is null, and
                // null is then stored and used as the user id.
                var claimValue = authState.User.Claims.FirstOrDefault()?.Value;
                var user = authState.User;

                if (user.Identity.IsAuthenticated)
                {
                    await sessionStorage.SetItemAsync<string>("UserID", claimValue);
                }else
                {
                    await sessionStorage.SetItemAsync<string>("UserID", claimValue);
                }
                // The stored id is the one the save handlers stamp, from this render on.
                userid = claimValue;
            }
        }



        private async Task OnBeginHandler(ActionEventArgs<BWPMModels.Optionen> Args)
        {
            // Only Save requests write to the database; other grid actions such as BeginEdit,
            // Cancel or paging pass through untouched.
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                if (Args.Action == "Add")
                {
                    // A new record gets both timestamps and the editor set together and is always
                    // created active.
                    Args.Data.erstellt_am = DateTime.Now;
                    Args.Data.mutierer = userid;
                    Args.Data.mutiert_am = DateTime.Now;
                    Args.Data.aktiv = true;

                    // The ID from POST replaces the one in the dialog data, so the grid row and
                    // Value refer to the stored record.
                    Args.Data.ID = OptionenController.POST(Args.Data);
                    Value = Args.Data.ID;

                }
                else
                {
                    // Edits only refresh the mutation fields; erstellt_am and aktiv keep whatever
                    // the edited data holds.
                    Args.Data.mutierer = userid?.ToString();
                    Args.Data.mutiert_am = DateTime.Now;

                    OptionenController.PUT(Args.Data);
                }

            }
        }

        public async Task OnCompletedHandler(ActionEventArgs<BWPMModels.Optionen> Args)
        {

            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                // Replaces the grid row with the ID given by the key so it shows the audit fields
                // set in OnBeginHandler.
                await Grid.SetRowData(Args.Data.ID, Args.Data);
                Value = Args.Data.ID;
                // DataHandler leaves the grid on the page holding the record and returns its index
                // on that page, which is what SelectRow expects.
                double rowIndex = await DataHandler();
                await Grid.SelectRow(rowIndex);

            }
        }

        public async void RowDataBoundHandler(BeforeDataBoundArgs<BWPMModels.Optionen> args)
        {
            // Clears Initial each time the grid binds data.
            Initial = false;
        }


        public async Task<double> DataHandler()
        {
            // Integer division plus one: 25 records with page size 12 give 25 / 12 = 2, plus 1, so
            // 3 pages are scanned.
            int PageCount = GridData.Count / Grid.PageSettings.PageSize + 1;
            ContinuePaging = true;
            this.Grid.Refresh();
            // The search always starts from page one after refreshing, so the scan covers the
            // grid's current sort order.
            await Grid.GoToPage(1);
            for (int i = 1; i <= PageCount; i++)
            {
                List<BWPMModels.Optionen> viewrecords = await Grid.GetCurrentViewRecords();
                for (int j = 0; j < Grid.PageSettings.PageSize; j++)
                {
                    // The last page can hold fewer records than PageSize, so the index is checked
                    // against the records actually shown.
                    if (j < viewrecords.Count)
                    {
                        if (viewrecords[j].ID == Value)
                        {
                            foundrow = j;
                            ContinuePaging = false;
                            break;
                        }
                    }
                }
                if (ContinuePaging)
                {
                    // Stops before asking for a page past the computed count; otherwise it moves
                    // on and reads the next page's records.
                    if (i >= PageCount) break;
                    await Grid.GoToPage(i + 1);
                }
                else
                {

                    // The grid stays on the page where the record was found, so the page-relative
                    // index selects the right row.
                    return foundrow;
                }

            }

            // When no page holds Value, the previous foundrow, initially 0, is returned and that
            // row on the last page visited gets selected.
            return foundrow;
        }





    }

}
