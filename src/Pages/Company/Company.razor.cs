/*
 * Loads the signed-in user's company data into an editable form and writes it back on submit.
 * After each render it takes the value of the user's first claim and rewrites the session-storage
 * "UserID" entry only when it differs. On the first render only, it fetches that user's companies
 * and binds the first one to _firma. Submit sends _firma to FirmaController.PUT, while
 * InvalidSubmit and CloseDialog toggle the error-dialog flag.
 */
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using BWPMModels;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Popups;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor;
using BlazorApp.Controller;
using Syncfusion.Blazor.Navigations;

namespace BlazorApp.Pages.Company
{
    [Route("/Company/Company")]
    public partial class Company : Admin.ListBase
    {

        public List<Firma> Firmendaten { get; set; }

        [Inject]
        private ISessionStorageService sessionStorage { get; set; }
        /// <summary>
        /// Starts as an empty Firma so the form has a model before the first render replaces it.
        /// </summary>
        private Firma _firma { get; set; } = new Firma();
        public static int? pkey { get; set; }
        private bool ShowErrorDialog { get; set; }
        private string userid = "";
        public bool Initial { get; set; } = true;

        public void Submit()
        {
            // _firma holds the form's current values, so the edited company is what gets sent.
            FirmaController.PUT(_firma);
        }

        public void InvalidSubmit()
        {
            // Setting the flag shows the error dialog on the next render, and CloseDialog clears
            // it again.
            ShowErrorDialog = true;
        }

        private void CloseDialog()
        {
            ShowErrorDialog = false;
        }

        private void SaveClick()
        {

        }

        protected async override void OnInitialized()
        {

        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {

            var authState = await base.authenticationStateTask;
            string userId = authState.User.Claims.FirstOrDefault().Value;
            string storedUserId = await sessionStorage.GetItemAsync<string>("UserID");
            if (storedUserId != userId)
            {
                await sessionStorage.SetItemAsync("UserID", userId);
            }
            userid = userId;



            if (firstRender)
            {

                // Loading only when firstRender is true means later renders leave the edits in
                // _firma untouched.
                Firmendaten = FirmaController.GetByUserID(userid);
                // First() takes the first company in the list and throws if the list is empty.
                _firma = Firmendaten.First();
                // The form shows the loaded company only after one more render.
                StateHasChanged();


            }
        }

    }


}
