/*
 * Shows every AspNetUsers record in a paged, sortable Syncfusion grid that edits in a dialog and
 * cannot delete, and writes changes through AspNetUsersController. OnInitialized loads the full
 * list into GridData once. The grid renders from that list, and its reference is captured into
 * Grid so the event handlers can drive it. On a save, OnBeginHandler sends the record to PUT or
 * POST before the grid commits it. OnCompletedHandler then updates the row, has DataHandler page
 * from the first page until the saved key turns up, and selects that row.
 */
using BlazorApp.Controller;
using BWPMModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BlazorApp.Pages.Admin.AspNetUsers
{
    
    [Route("/Admin/AspNetUsers/AspNetUsersList")]
    public class AspNetUsers : ListBase
    {
        #region Properties  

        /// <summary>
        /// Set by the reference capture when the grid renders, so it is null until the first render
        /// completes; every handler that calls Grid relies on that.
        /// </summary>
        SfGrid<BWPMModels.AspNetUsers> Grid { get; set; }
        /// <summary>
        /// Filled once in OnInitialized with every record; DataHandler uses its count to decide how
        /// many pages to search.
        /// </summary>
        public List<BWPMModels.AspNetUsers> GridData { get; set; }
        public List<BWPMModels.AspNetUsers> AspNetUserss { get; set; }
        public static int? pkey { get; set; }
        public bool InitialRender { get; set; }
        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>AspNetUsers</h1>\r\n\r\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "col-lg-12 control-section");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "content-wrapper");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");
            builder.OpenComponent<SfGrid<BWPMModels.AspNetUsers>>(7);
            builder.AddAttribute(8, "DataSource", GridData);
            builder.AddAttribute(9, "AllowPaging", true);
            builder.AddAttribute(10, "AllowSorting", true);
            // The toolbar has no Delete item, which matches AllowDeleting being false below.
            builder.AddAttribute(11, "Toolbar", new List<string>() { "Add", "Edit", "Update", "Cancel" });
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridPageSettings>(0);
                gridBuilder.AddAttribute(1, "PageCount", 5);
                gridBuilder.AddAttribute(2, "PageSizes", true);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEditSettings>(3);
                gridBuilder.AddAttribute(4, "AllowAdding", true);
                gridBuilder.AddAttribute(5, "AllowDeleting", false);
                gridBuilder.AddAttribute(6, "AllowEditing", true);
                gridBuilder.AddAttribute(7, "Mode", EditMode.Dialog);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEvents<BWPMModels.AspNetUsers>>(10);
                gridBuilder.AddAttribute(11, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.AspNetUsers>>(this, OnBeginHandler));
                gridBuilder.AddAttribute(12, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.AspNetUsers>>(this, OnCompletedHandler));
                gridBuilder.AddAttribute(13, "OnDataBound", EventCallback.Factory.Create<BeforeDataBoundArgs<BWPMModels.AspNetUsers>>(this, RowDataBoundHandler));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(8);
                gridBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    // Primary key column: SetRowData in OnCompletedHandler finds the row to
                    // replace by this Id. AllowAdding false keeps it out of the add dialog, and
                    // OnBeginHandler fills it in instead.
                    columnsBuilder.OpenComponent<GridColumn>(0);
                    columnsBuilder.AddAttribute(1, "Field", "Id");
                    columnsBuilder.AddAttribute(2, "HeaderText", "Id");
                    columnsBuilder.AddAttribute(3, "IsPrimaryKey", true);
                    columnsBuilder.AddAttribute(4, "AllowAdding", false);
                    columnsBuilder.AddAttribute(5, "Width", "60");
                    columnsBuilder.CloseComponent();

                    AddColumn(columnsBuilder, "Id", "Id", false, false);
                    AddColumn(columnsBuilder, "UserName", "Username");
                    AddColumn(columnsBuilder, "NormalizedUserName", "Normalizedusername");
                    AddColumn(columnsBuilder, "Email", "Email");
                    AddColumn(columnsBuilder, "NormalizedEmail", "Normalizedemail");
                    AddColumn(columnsBuilder, "EmailConfirmed", "Emailconfirmed", true);
                    // The third argument shows a boolean field as a checkbox. PasswordHash and
                    // SecurityStamp pass false for visible, so they stay hidden in the grid.
                    AddColumn(columnsBuilder, "PasswordHash", "Passwordhash", false, false);
                    AddColumn(columnsBuilder, "SecurityStamp", "Securitystamp", false, false);
                    AddColumn(columnsBuilder, "ConcurrencyStamp", "Concurrencystamp");
                    AddColumn(columnsBuilder, "PhoneNumber", "Phonenumber");
                    AddColumn(columnsBuilder, "PhoneNumberConfirmed", "Phonenumberconfirmed", true);
                    AddColumn(columnsBuilder, "TwoFactorEnabled", "Twofactorenabled", true);
                    AddColumn(columnsBuilder, "LockoutEnabled", "Lockoutenabled", true);
                    AddColumn(columnsBuilder, "AccessFailedCount", "Accessfailedcount");
                }));
                gridBuilder.CloseComponent();
            }));
            // Stores the rendered grid into Grid after it is built; the handlers below need it to
            // refresh, page and select rows.
            builder.AddComponentReferenceCapture(13, component => Grid = (SfGrid<BWPMModels.AspNetUsers>)component);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Adds one column 100 wide. DisplayAsCheckBox is set only when asked, so the other columns
        /// keep the grid's default text display.
        /// </summary>
        private static void AddColumn(RenderTreeBuilder builder, string field, string headerText, bool displayAsCheckBox = false, bool visible = true)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", field);
            builder.AddAttribute(2, "HeaderText", headerText);
            builder.AddAttribute(3, "Width", "100");
            builder.AddAttribute(4, "Visible", visible);
            if (displayAsCheckBox)
            {
                builder.AddAttribute(5, "DisplayAsCheckBox", true);
            }
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // Loaded synchronously, once per component instance. Later saves do not reload it; the
            // grid's own row updates keep the view current.
            GridData = AspNetUsersController.GetAllData();
        }

        [Inject]
        private Blazored.SessionStorage.ISessionStorageService sessionStorage { get; set; }
        private string userid = "";

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render, not only the first. A claim value is written only while no
            // UserID is stored yet.
            userid = await sessionStorage.GetItemAsync<string>("UserID");

            if (userid == null)
            {
                // Both branches below store the value of the user's first claim, or null when the
                // user has no claims.
                var authState = await authenticationStateTask;
                var user = authState.User;
                if (user.Identity.IsAuthenticated)
                {
                    string claimValue = authState.User.Claims.FirstOrDefault()?.Value;
                    await sessionStorage.SetItemAsync("UserID", claimValue);
                }
                else
                {
                    string claimValue = authState.User.Claims.FirstOrDefault()?.Value;
                    await sessionStorage.SetItemAsync("UserID", claimValue);
                }
            }
        }

        public bool Initial { get; set; } = true;

        private async Task OnBeginHandler(ActionEventArgs<BWPMModels.AspNetUsers> Args)
        {
            // Runs before the grid commits a save. An edit, meaning any action other than "Add",
            // goes to PUT; an add gets its key and goes to POST. Other request types do nothing
            // here.
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                if (Args.Action != "Add")
                {
                    AspNetUsersController.PUT(Args.Data);
                }
                else
                {
                    // A new user's key is made here, as Identity makes it: a Guid as text.
                    Args.Data.Id = Guid.NewGuid().ToString();
                    AspNetUsersController.POST(Args.Data);
                }
            }
        }

        public async Task OnCompletedHandler(ActionEventArgs<BWPMModels.AspNetUsers> Args)
        {
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                // Replaces the row that matches the primary key with the saved data before the
                // search, so the row that ends up selected shows the new values.
                await this.Grid.SetRowData(Args.Data.Id, Args.Data);
                
                // Remember which record to look for across the grid pages
                Value = Args.Data.Id;
                // DataHandler leaves the grid on the page where it found the key and returns the
                // index within that page. For example, it returns 2 for the third row of page 3,
                // and SelectRow then uses 2 on that page.
                double row = await this.DataHandler();
                // Highlight the GridRow Number to identify the updated row
                await Grid.SelectRow(row);
            }
        }

        public async void RowDataBoundHandler(BeforeDataBoundArgs<BWPMModels.AspNetUsers> args)
        {
            // Records that the grid has bound data at least once.
            Initial = false;
        }

        /// <summary>
        /// State that DataHandler works with: Value is the key to find, foundrow is its index
        /// within its page, and ContinuePaging says whether to move on. foundrow keeps its last
        /// value when nothing matches.
        /// </summary>
        public bool ContinuePaging = true;
        public int foundrow;
        public string Value = "";
        public async Task<double> DataHandler() 
        {
            // Integer division plus one. 25 records with page size 12 give 25 / 12 = 2, plus 1,
            // which is 3 pages; exactly 24 records also give 3.
            int PageCount = (GridData.Count() / (Grid.PageSettings.PageSize)) + 1;
            ContinuePaging = true;
            // Refreshes and returns to page 1 so the search always starts from the first page,
            // whatever page the user was on.
            this.Grid.Refresh();
            await this.Grid.GoToPage(1);
            for (int page = 1; page <= PageCount; page++)
            {
                List<BWPMModels.AspNetUsers> GridList = await this.Grid.GetCurrentViewRecords();
                // Check each row of the current page, up to the grid's page size
                for (int row = 0; row < Grid.PageSettings.PageSize; row++)
                {
                    // The count check covers a last page shorter than the page size, e.g. 1 record
                    // on page 3 with size 12.
                    if ((row < GridList.Count()) && (GridList[row].Id == Value))
                    {
                        foundrow = row;
                        ContinuePaging = false;
                        break;
                    }
                }
                if (ContinuePaging)
                {
                    // Stops on the last counted page instead of asking for a page past it.
                    if (page >= PageCount)
                    {
                        break;
                    }
                    await this.Grid.GoToPage(page + 1);
                }
                else { return foundrow; }
            }
            // Reached when no page holds the key. The returned index is then foundrow's earlier
            // value, or 0 if no search has ever matched.
            return foundrow;
        }
    }
}
