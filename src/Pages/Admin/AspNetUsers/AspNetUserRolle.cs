/*
 * Shows an admin page where users are listed together with their role in a Syncfusion grid, with a
 * modal dialog for setting a user's new password. OnInitialized loads the grid rows and the role
 * list from static controllers, and the role column turns each RoleId into a role name through
 * AspNetRoles. When an edited row is saved, OnBeginHandler catches it and writes the user-role
 * pair back through AspNetUserRolesController. The "Passwort ändern" toolbar item copies the
 * selected row's Id and UserName into Gridid and Username and opens the dialog. SavePasswort
 * compares the two entries, runs Identity's password validators, hashes the password and hands
 * only the Id and the hash to PUTPassword. After each render the current user's id is cached in
 * browser session storage.
 */
using BlazorApp.Controller;
using Blazored.SessionStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Identity;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BlazorApp.Pages.Admin.AspNetUsers
{
    /// <summary>
    /// The page is reachable at this route, and its whole tree is built by hand in BuildRenderTree
    /// rather than from markup.
    /// </summary>
    [Route("/Admin/AspNetUsers/AspNetUserRolleList")]
    public class AspNetUserRolle : ListBase
    {
        public int Value;
        public int foundrow;
        /// <summary>
        /// This value drives the dialog's Visible parameter. VisibleChanged writes it back, so it
        /// stays in step when the dialog closes itself.
        /// </summary>
        private bool IsVisible { get; set; }

        /// <summary>
        /// Each sequence number marks a fixed position in the tree, and the renderer uses them to
        /// match frames between renders. They run from 0 to 172 and must stay constant and unique,
        /// so any new frame needs a number of its own.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>AspNetUserRolle</h1>");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "col-lg-12 control-section");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "content-wrapper");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row");

            builder.OpenComponent<SfGrid<BWPMModels.AspNetUserRolle>>(7);
            // The grid binds straight to GridData, and its paging, sorting and filtering act on
            // that list.
            builder.AddAttribute(8, "DataSource", GridData);
            builder.AddAttribute(9, "AllowPaging", true);
            builder.AddAttribute(10, "AllowSorting", true);
            builder.AddAttribute(11, "AllowFiltering", true);
            // The custom "Passwort ändern" text is matched literally in ToolBarClickHandler, so
            // both strings must stay identical. The other items are the grid's built-in edit
            // commands.
            builder.AddAttribute(12, "Toolbar", new System.Collections.Generic.List<string>() { "Add", "Edit", "Update", "Cancel", "Passwort ändern" });
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridPageSettings>(14);
                gridContent.AddAttribute(15, "PageCount", 5);
                gridContent.AddAttribute(16, "PageSizes", true);
                gridContent.CloseComponent();

                // Adding and deleting are switched off, and editing runs inline in Normal mode.
                // The only saves that reach OnBeginHandler are therefore edits of rows that
                // already exist.
                gridContent.OpenComponent<GridEditSettings>(17);
                gridContent.AddAttribute(18, "AllowAdding", false);
                gridContent.AddAttribute(19, "AllowDeleting", false);
                gridContent.AddAttribute(20, "AllowEditing", true);
                gridContent.AddAttribute(21, "Mode", EditMode.Normal);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridEvents<BWPMModels.AspNetUserRolle>>(22);
                // RowSelected and OnActionComplete are wired to handlers whose bodies are empty.
                // Only the toolbar and action-begin handlers change state.
                gridContent.AddAttribute(23, "RowSelected", EventCallback.Factory.Create<RowSelectEventArgs<BWPMModels.AspNetUserRolle>>(this, GetSelectedRecords));
                gridContent.AddAttribute(24, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.AspNetUserRolle>>(this, OnBeginHandler));
                gridContent.AddAttribute(25, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<BWPMModels.AspNetUserRolle>>(this, OnCompletedHandler));
                gridContent.AddAttribute(26, "OnToolbarClick", EventCallback.Factory.Create<ClickEventArgs>(this, ToolBarClickHandler));
                gridContent.AddAttribute(27, "OnDataBound", EventCallback.Factory.Create<BeforeDataBoundArgs<BWPMModels.AspNetUserRolle>>(this, RowDataBoundHandler));
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridSelectionSettings>(28);
                // EnableToggle lets a second click on the selected row clear the selection. In
                // that case GetSelectedRecords returns no rows and the password tool does nothing.
                gridContent.AddAttribute(29, "EnableToggle", true);
                gridContent.AddAttribute(30, "Type", SelectionType.Single);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(31);
                gridContent.AddAttribute(32, "ChildContent", (RenderFragment)(columns =>
                {
                    // Id is the primary key the grid uses to identify an edited row. The same
                    // value becomes UserId in the role update and the user Id in the password
                    // change.
                    columns.OpenComponent<GridColumn>(33);
                    columns.AddAttribute(34, "Field", "Id");
                    columns.AddAttribute(35, "HeaderText", "Id");
                    columns.AddAttribute(36, "IsPrimaryKey", true);
                    columns.AddAttribute(37, "AllowAdding", false);
                    columns.AddAttribute(38, "Width", "60");
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(39);
                    // Many columns set AllowEditing to false, but columns without that flag stay
                    // editable in the inline editor. Even so, OnBeginHandler reads only RoleId and
                    // Id from the saved row.
                    columns.AddAttribute(40, "Field", "UserName");
                    columns.AddAttribute(41, "HeaderText", "Username");
                    columns.AddAttribute(42, "AllowEditing", false);
                    columns.AddAttribute(43, "Width", "100");
                    columns.AddAttribute(44, "Visible", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(45);
                    columns.AddAttribute(46, "Field", "NormalizedUserName");
                    columns.AddAttribute(47, "HeaderText", "Normalizedusername");
                    columns.AddAttribute(48, "AllowEditing", false);
                    columns.AddAttribute(49, "Width", "100");
                    columns.AddAttribute(50, "Visible", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(51);
                    columns.AddAttribute(52, "Field", "Email");
                    columns.AddAttribute(53, "HeaderText", "Email");
                    columns.AddAttribute(54, "Width", "100");
                    columns.AddAttribute(55, "AllowEditing", false);
                    columns.AddAttribute(56, "Visible", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(57);
                    columns.AddAttribute(58, "Field", "NormalizedEmail");
                    columns.AddAttribute(59, "HeaderText", "Normalizedemail");
                    columns.AddAttribute(60, "Width", "100");
                    columns.AddAttribute(61, "AllowEditing", false);
                    columns.AddAttribute(62, "Visible", false);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(63);
                    columns.AddAttribute(64, "Field", "EmailConfirmed");
                    columns.AddAttribute(65, "HeaderText", "Emailconfirmed");
                    columns.AddAttribute(66, "Width", "100");
                    columns.AddAttribute(67, "AllowEditing", false);
                    columns.AddAttribute(68, "Visible", true);
                    columns.AddAttribute(69, "DisplayAsCheckBox", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(70);
                    // Hidden columns such as this one remain part of each row's data but are not
                    // shown.
                    columns.AddAttribute(71, "Field", "PasswordHash");
                    columns.AddAttribute(72, "HeaderText", "Passwordhash");
                    columns.AddAttribute(73, "Width", "100");
                    columns.AddAttribute(74, "AllowEditing", false);
                    columns.AddAttribute(75, "Visible", false);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(76);
                    columns.AddAttribute(77, "Field", "SecurityStamp");
                    columns.AddAttribute(78, "HeaderText", "Securitystamp");
                    columns.AddAttribute(79, "Width", "100");
                    columns.AddAttribute(80, "AllowEditing", false);
                    columns.AddAttribute(81, "Visible", false);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(82);
                    columns.AddAttribute(83, "Field", "ConcurrencyStamp");
                    columns.AddAttribute(84, "HeaderText", "Concurrencystamp");
                    columns.AddAttribute(85, "Width", "100");
                    columns.AddAttribute(86, "AllowEditing", false);
                    columns.AddAttribute(87, "Visible", false);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(88);
                    columns.AddAttribute(89, "Field", "PhoneNumber");
                    columns.AddAttribute(90, "HeaderText", "Phonenumber");
                    columns.AddAttribute(91, "Width", "100");
                    columns.AddAttribute(92, "AllowEditing", false);
                    columns.AddAttribute(93, "Visible", false);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(94);
                    columns.AddAttribute(95, "Field", "PhoneNumberConfirmed");
                    columns.AddAttribute(96, "HeaderText", "Phonenumberconfirmed");
                    columns.AddAttribute(97, "Width", "100");
                    columns.AddAttribute(98, "Visible", false);
                    columns.AddAttribute(99, "DisplayAsCheckBox", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(100);
                    columns.AddAttribute(101, "Field", "TwoFactorEnabled");
                    columns.AddAttribute(102, "HeaderText", "Twofactorenabled");
                    columns.AddAttribute(103, "Width", "100");
                    columns.AddAttribute(104, "Visible", true);
                    columns.AddAttribute(105, "DisplayAsCheckBox", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(106);
                    columns.AddAttribute(107, "Field", "LockoutEnabled");
                    columns.AddAttribute(108, "HeaderText", "Lockoutenabled");
                    columns.AddAttribute(109, "Width", "100");
                    columns.AddAttribute(110, "Visible", true);
                    columns.AddAttribute(111, "DisplayAsCheckBox", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(112);
                    columns.AddAttribute(113, "Field", "AccessFailedCount");
                    columns.AddAttribute(114, "HeaderText", "Accessfailedcount");
                    columns.AddAttribute(115, "Width", "100");
                    columns.AddAttribute(116, "Visible", false);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(117);
                    // The RoleId column itself is hidden. It holds a foreign column that displays
                    // the role instead of the raw id.
                    columns.AddAttribute(118, "Field", "RoleId");
                    columns.AddAttribute(119, "HeaderText", "Roleid");
                    columns.AddAttribute(120, "Width", "100");
                    columns.AddAttribute(121, "Visible", false);
                    columns.AddAttribute(122, "ChildContent", (RenderFragment)(roleColumn =>
                    {
                        // ForeignKeyField Id and ForeignKeyValue Name look up each row's RoleId in
                        // AspNetRoles and show that role's Name. For example, a row whose RoleId
                        // equals a role's Id is shown with that role's name under the header
                        // Rolle.
                        roleColumn.OpenComponent<GridForeignColumn<BWPMModels.AspNetRoles>>(123);
                        roleColumn.AddAttribute(124, "Field", "RoleId");
                        roleColumn.AddAttribute(125, "HeaderText", "Rolle");
                        roleColumn.AddAttribute(126, "ForeignKeyValue", "Name");
                        roleColumn.AddAttribute(127, "ForeignKeyField", "Id");
                        roleColumn.AddAttribute(128, "ForeignDataSource", AspNetRoles);
                        roleColumn.AddAttribute(129, "Width", "150");
                        roleColumn.CloseComponent();
                    }));
                    columns.CloseComponent();
                }));
                gridContent.CloseComponent();
            }));
            // The captured instance is stored in Grid, which ToolBarClickHandler needs in order to
            // read the selection. It is only set once the grid has rendered.
            builder.AddComponentReferenceCapture(130, component => Grid = (SfGrid<BWPMModels.AspNetUserRolle>)component);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The dialog is modal and sits outside the grid's wrapper divs.
            builder.OpenComponent<SfDialog>(131);
            builder.AddAttribute(132, "Width", "400px");
            builder.AddAttribute(133, "IsModal", true);
            builder.AddAttribute(134, "Visible", IsVisible);
            builder.AddAttribute(135, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => IsVisible = value));
            builder.AddAttribute(136, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<DialogEvents>(137);
                // Clicking the overlay closes the dialog without saving. Whatever was typed stays
                // in newpassword and newpassword1.
                dialog.AddAttribute(138, "OnOverlayClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnOverlayclick));
                dialog.CloseComponent();

                dialog.OpenComponent<DialogTemplates>(139);
                dialog.AddAttribute(140, "Header", (RenderFragment)(header =>
                {
                    header.AddMarkupContent(141, "Passwort-Änderung für ");
                    // Username is filled by ToolBarClickHandler before ShowDialog, so the header
                    // names the selected user.
                    header.AddContent(142, Username);
                }));
                dialog.AddAttribute(143, "Content", (RenderFragment)(content =>
                {
                    content.OpenElement(144, "label");
                    content.AddAttribute(145, "style", "color:red");
                    // This shows either the mismatch message or the joined validator errors set by
                    // SavePasswort. It stays empty until one of them is set.
                    content.AddContent(146, ErrorMsg);
                    content.CloseElement();

                    content.OpenElement(147, "label");
                    content.AddMarkupContent(148, "\r\n                Neues Passwort:\r\n                ");
                    content.OpenElement(149, "input");
                    content.AddAttribute(150, "type", "password");
                    content.AddAttribute(151, "id", "password");
                    content.AddAttribute(152, "name", "Required");
                    content.AddAttribute(153, "class", "e-input");
                    content.AddAttribute(154, "value", BindConverter.FormatValue(newpassword));
                    // The binder updates newpassword on the change event, not on every keystroke.
                    // SetUpdatesAttributeName tells the renderer that this event keeps the value
                    // attribute current.
                    content.AddAttribute(155, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => newpassword = value, newpassword));
                    content.SetUpdatesAttributeName("value");
                    content.CloseElement();
                    content.AddMarkupContent(156, "\r\n                Passwort-Bestätigung\r\n                ");
                    content.OpenElement(157, "input");
                    content.AddAttribute(158, "type", "password");
                    content.AddAttribute(159, "id", "password1");
                    content.AddAttribute(160, "name", "Required");
                    content.AddAttribute(161, "class", "e-input");
                    content.AddAttribute(162, "value", BindConverter.FormatValue(newpassword1));
                    // The confirmation input is bound to newpassword1 in the same way, and
                    // SavePasswort compares the two values.
                    content.AddAttribute(163, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => newpassword1 = value, newpassword1));
                    content.SetUpdatesAttributeName("value");
                    content.CloseElement();
                    content.CloseElement();
                }));
                dialog.CloseComponent();

                dialog.OpenComponent<DialogButtons>(164);
                dialog.AddAttribute(165, "ChildContent", (RenderFragment)(buttons =>
                {
                    buttons.OpenComponent<DialogButton>(166);
                    buttons.AddAttribute(167, "Content", "OK");
                    buttons.AddAttribute(168, "IsPrimary", true);
                    // OK runs SavePasswort. On any check failure the dialog stays open with
                    // ErrorMsg filled.
                    buttons.AddAttribute(169, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, SavePasswort));
                    buttons.CloseComponent();

                    buttons.OpenComponent<DialogButton>(170);
                    buttons.AddAttribute(171, "Content", "Abbruch");
                    // Abbruch only hides the dialog and leaves the typed values and Gridid as they
                    // are.
                    buttons.AddAttribute(172, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CloseDialog));
                    buttons.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();
        }



        /// <summary>
        /// This holds the Id of the row that was selected when the dialog opened, and SavePasswort
        /// targets that user. It stays empty until the toolbar item has been used with a row
        /// selected.
        /// </summary>
        string Gridid = "";

        public System.Collections.Generic.List<BWPMModels.AspNetUserRolle> Temp { get; set; }

        private SfGrid<BWPMModels.AspNetUserRolle> Grid { get; set; }

        /// <summary>
        /// These two fields hold the new password and its confirmation from the dialog inputs. They
        /// start empty and are not cleared between openings.
        /// </summary>
        string newpassword { get; set; } = "";
        string newpassword1 { get; set; } = "";
        string ErrorMsg { get; set; } = "";
        string Username { get; set; } = "";
        void OnOverlayclick(Microsoft.AspNetCore.Components.Web.MouseEventArgs arg)
        {
            IsVisible = false;
        }

        /// <summary>
        /// Clearing ErrorMsg first means a message left from an earlier attempt does not show when
        /// the dialog reopens.
        /// </summary>
        void ShowDialog()
        {
            ErrorMsg = "";
            IsVisible = true;
        }

        void CloseDialog()
        {
            IsVisible = false;
        }

        /// <summary>
        /// The checks run in order: equality of the two entries, then each password validator, then
        /// hashing and the save. The first failure sets ErrorMsg and returns with the dialog still
        /// open.
        /// </summary>
        async Task SavePasswort()
        {
            // The comparison is ordinal string equality, so case matters. For example, "Abc1!"
            // against "abc1!" fails here with the mismatch message.
            if (newpassword != newpassword1)
            {
                ErrorMsg = "Passworte stimmen nicht überein.";
                return;

            }

            // A temporary IdentityUser with only Id set gives the validators and the hasher the
            // user argument they require. It is not loaded from the store.
            Microsoft.AspNetCore.Identity.IdentityUser User = new Microsoft.AspNetCore.Identity.IdentityUser();
            User.Id = Gridid;
            var Result = this._UserManager.FindByIdAsync(Gridid);
            // The new password must pass Identity's password rules, as at registration.
            foreach (IPasswordValidator<IdentityUser> validator in this._UserManager.PasswordValidators)
            {
                // The first validator that fails ends the loop. All of its error descriptions are
                // joined with single spaces into ErrorMsg.
                IdentityResult pruefung = await validator.ValidateAsync(this._UserManager, User, newpassword);
                if (!pruefung.Succeeded)
                {
                    ErrorMsg = string.Join(" ", pruefung.Errors.Select(e => e.Description));
                    return;
                }
            }
            // The hasher turns the plain password into the hash string stored for the user. The
            // plain text is not sent on.
            String NewPasswordHash = this._UserManager.PasswordHasher.HashPassword(User, newpassword);

            // The object sent to the controller carries only the Id and the new hash.
            BWPMModels.AspNetUsers OneUser = new BWPMModels.AspNetUsers();
            OneUser.Id = Gridid;

            OneUser.PasswordHash = NewPasswordHash;

            BlazorApp.Controller.AspNetUserRolleController.PUTPassword(OneUser);
            // Once the hash has been handed to PUTPassword, the dialog is hidden.
            IsVisible = false;
        }

        /// <summary>
        /// Only the custom item is handled here, and the built-in Add, Edit, Update and Cancel
        /// items are processed by the grid itself. With no row selected nothing happens. Because
        /// selection is single, the first selected record is the only one.
        /// </summary>
        public async Task ToolBarClickHandler(ClickEventArgs args)
        {
            if (args.Item.Text == "Passwort ändern")
            {
                var selected = await this.Grid.GetSelectedRecords();
                if (selected != null && selected.Count > 0)
                {
                    Username = selected[0].UserName;
                    Gridid = selected[0].Id;
                    ShowDialog();
                }
            }
        }

        public async Task GetSelectedRecords(RowSelectEventArgs<BWPMModels.AspNetUserRolle> args)
        {

        }
        //*****Define Liste als BindingInformation ****************
        public System.Collections.Generic.List<BWPMModels.AspNetUserRolle> GridData { get; set; }
        public System.Collections.Generic.List<BWPMModels.AspNetUserRolle> AspNetUserRolles { get; set; }

        /// <summary>
        /// These roles are the foreign data source that maps RoleId to a name in the role column.
        /// They are loaded once in OnInitialized.
        /// </summary>
        public System.Collections.Generic.List<BWPMModels.AspNetRoles> AspNetRoles { get; set; }

        //******Ende der Definition der Liste fürs BindingInformation


        public static int? pkey { get; set; }

        //*******************Programmstart*********
        public bool InitialRender { get; set; }
        /// <summary>
        /// Both lists are fetched synchronously when the component is initialized, so the grid and
        /// the role column have data on the first render.
        /// </summary>
        protected override void OnInitialized()
        {
            GridData = BlazorApp.Controller.AspNetUserRolleController.GetAllData();
            AspNetRoles = BlazorApp.Controller.AspNetRolesController.GetAllData();

        }


        [Inject]
        private RoleManager<IdentityRole> _RoleManager { get; set; }

        /// <summary>
        /// The UserManager supplies the password validators and the hasher that SavePasswort uses.
        /// </summary>
        [Inject]
        private UserManager<IdentityUser> _UserManager { get; set; }

        /// <summary>
        /// Session storage lives in the browser and is reached through JavaScript interop, which is
        /// why it is read in OnAfterRenderAsync rather than during initialization.
        /// </summary>
        [Inject]
        ISessionStorageService sessionStorage { get; set; }



        string userid = "";
        /// <summary>
        /// This runs after every render, not only the first. Once "UserID" holds a value, later
        /// renders only read it and skip the authentication lookup.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {

            userid = await this.sessionStorage.GetItemAsync<string>("UserID");
            if (userid == null)
            {
                var authState = await authenticationStateTask;

                // The value comes from the first claim of the principal, whatever its type, so the
                // order of the claims decides what is stored. With no claims, FirstOrDefault gives
                // null.
                var claimValue = authState.User.Claims.FirstOrDefault()?.Value;
                var user = authState.User;



                // Both branches store the same claim value, so an anonymous principal is stored
                // the same way as an authenticated one.
                if (user.Identity.IsAuthenticated)
                {
                    await this.sessionStorage.SetItemAsync<string>("UserID", claimValue);
                }
                else
                {

                    await this.sessionStorage.SetItemAsync<string>("UserID", claimValue);

                }
            }

        }



        /// <summary>
        /// The handler runs before the grid commits an action. Only a Save that is not an Add is
        /// acted on, and with adding disabled that means every inline edit. The handler builds a
        /// user-role pair from the row's RoleId and Id and sends it to
        /// AspNetUserRolesController.PUT.
        /// </summary>
        private async Task OnBeginHandler(ActionEventArgs<BWPMModels.AspNetUserRolle> Args)
        {
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                if (Args.Action != "Add")
                {

                    BWPMModels.AspNetUserRoles aspnetuserroles = new BWPMModels.AspNetUserRoles();
                    // RoleId carries whatever value the role column's editor left on the row, and
                    // Id identifies the user.
                    aspnetuserroles.RoleId = Args.Data.RoleId;
                    aspnetuserroles.UserId = Args.Data.Id;

                    BlazorApp.Controller.AspNetUserRolesController.PUT(aspnetuserroles);
                }
            }
        }

        /// <summary>
        /// OnActionComplete will be triggered while onCompleted Handler event get executed.
        /// </summary>

        public async Task OnCompletedHandler(ActionEventArgs<BWPMModels.AspNetUserRolle> Args)
        {



        }



        /// <summary>
        /// Initial is true until the first data-bound event and then stays false.
        /// </summary>
        public bool Initial { get; set; } = true;

        /// <summary>
        /// On the first data-bound event the handler only flips Initial, and later events do
        /// nothing.
        /// </summary>
        public async void RowDataBoundHandler(BeforeDataBoundArgs<BWPMModels.AspNetUserRolle> args) //DataBound
        {
            if (this.Initial)
            {
                this.Initial = false;



            }

        }

        public bool ContinuePaging = true;


    }
}
