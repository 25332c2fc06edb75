/*
 * Shows and edits the contact persons of the signed-in user's company in a Syncfusion grid. After
 * each render, the user ID is read from the first claim and mirrored into session storage, and the
 * user's first company is loaded. A blank company name opens a dialog instead of loading the grid.
 * Grid saves run in two stages: the begin handler stamps audit fields and writes the record
 * through the controller, then the completed handler updates the row and pages through the grid to
 * select it.
 */
namespace BlazorApp.Pages.Company
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Claims;
    using System.Threading.Tasks;
    using BlazorApp.Controller;
    using BWPMModels;
    using Blazored.SessionStorage;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.Extensions.Localization;
    using Syncfusion.Blazor.Grids;
    using Syncfusion.Blazor.Popups;
    using Syncfusion.Blazor.Inputs;

    public partial class CompanyContact
    {

        /// <summary>
        /// Set by Blazor's dependency injection before the lifecycle methods run.
        /// </summary>
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }

        private SfGrid<Ansprechpartner> Grid { get; set; }
        public List<Ansprechpartner> GridData{ get; set; }
        public List<Ansprechpartner> Ansprechpartners { get; set; }
        private string userid = "";
        /// <summary>
        /// Static, so one value is shared by every instance of this component.
        /// </summary>
        public static int? pkey { get; set; }
        public bool Initial { get; set; } = true;
        public bool InitialRender { get; set; }
        /// <summary>
        /// Cleared by DataHandler once the searched ID is found, which ends the page loop.
        /// </summary>
        public bool ContinuePaging = true;
        public List<Firma> Firmendaten { get; set; }
        private Firma _firma { get; set; } = new Firma();
        private bool ShowDialog { get; set; }
        private void CloseDialog()
        {
            this.ShowDialog = false;
        }

        /// <summary>
        /// Runs after every render, not just the first, so the user lookup and session write repeat
        /// each time; the grid is loaded on the first render only, so it keeps the rows it saved.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {

            var authState = await authenticationStateTask;
            // The value of the first claim is taken as the user ID; no claim type is checked.
            string userId = authState.User.Claims.FirstOrDefault()
                .Value;
            userid = userId;

            string storedUserId = await sessionStorage.GetItemAsync<string>("UserID");
            
            // Writes only when the stored ID differs, so repeated renders don't rewrite an
            // unchanged value.
            if (storedUserId != userId)
            {
                await sessionStorage.SetItemAsync("UserID", userId);
            }

            Firmendaten = FirmaController.GetByUserID(userid);
            // First() throws when the user has no company, so at least one Firma row is required.
            _firma = Firmendaten.First();

            // Only an empty string opens the dialog; a null name goes on to the grid load.
            if (_firma.nameZ1 == "")
            {
                ShowDialog = true;
            }
            else if (firstRender)
            {
                GridData = AnsprechpartnerController.GetByFirmaID(_firma.ID);
            }
            // Shows what the first load found.
            if (firstRender)
            {
                StateHasChanged();
            }
        }

        protected override async void OnInitialized()
        {

        }

        private async Task OnBeginHandler(ActionEventArgs<Ansprechpartner> Args)
        {
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {

                // New rows get creation and change stamps, active status and the current company's
                // ID, and the ID returned by POST is written back so the completed handler can
                // find the row.
                if (Args.Action == "Add")
                {

                    Args.Data.erstellt_am = DateTime.Now;

                    Args.Data.mutierer = userid;
                    Args.Data.mutiert_am = DateTime.Now;
                    Args.Data.aktiv = true;
                    Args.Data.FirmaID = _firma.ID;

                    Args.Data.ID = AnsprechpartnerController.POST(Args.Data);

                    this.Value = Args.Data.ID;

                }
                else
                {
                    // Edits refresh only the change stamp; the creation date and company ID keep
                    // the values the row already has.
                    Args.Data.mutierer = userid.ToString();
                    Args.Data.mutiert_am = DateTime.Now;

                    AnsprechpartnerController.PUT(Args.Data);
                }
            }
        }
        public async Task OnCompletedHandler(ActionEventArgs<Ansprechpartner> Args)
        {
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {

                // Replaces the grid row keyed by the saved ID, then locates that row and selects
                // it on the page where it lies.
                await this.Grid.SetRowData(Args.Data.ID, Args.Data);
                Value = Args.Data.ID;
                double rowIndex = await DataHandler();
                await this.Grid.SelectRow(rowIndex);
            }
        }

        /// <summary>
        /// Sets Initial to false on the first data bind; later calls change nothing.
        /// </summary>
        public async void RowDataBoundHandler(BeforeDataBoundArgs<Ansprechpartner> args)
        {

            if (Initial)
            {
                Initial = false;
            }

        }
        public async Task<double> DataHandler()
        {

            // Integer division plus one: 25 rows at page size 10 gives 3 pages, and 20 rows also
            // gives 3 pages.
            var PageCount = GridData.Count / Grid.PageSettings.PageSize + 1;
            ContinuePaging = true;

            // The search always restarts from page 1 after the refresh.
            Grid.Refresh();
            await Grid.GoToPage(1);

            for (int i = 1; i <= PageCount; i++)
            {



                var records = await Grid.GetCurrentViewRecords();
                //get records on site and compare ID's
                for (int j = 0; j < Grid.PageSettings.PageSize; j++)
                {
                    if (j < records.Count)
                    {
                        // j is the index within the current page, and the grid stays on that page
                        // when the method returns, so the caller selects the row there.
                        if (records[j].ID == this.Value)
                        {
                            foundrow = j;
                            ContinuePaging = false;
                            break;
                        }
                    }
                }

                //go to next side and try again
                if (ContinuePaging == true)
                {

                    // After the last page the search ends.
                    if (i >= PageCount)
                    {
                        break;
                    }
                    await Grid.GoToPage(i + 1);
                }
                else
                {
                    return this.foundrow;
                }
            }



            // Reached when no page holds the ID; foundrow then still holds the index from an
            // earlier search, or 0.
            return this.foundrow;

        }


    }
}
