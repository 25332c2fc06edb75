/*
 * Renders an administrator-only Blazor page for editing one company record, built by hand with
 * RenderTreeBuilder instead of Razor markup. OnInitialized loads the companies for a fixed user id
 * and keeps the first one in _firma, which is both the EditForm model and the target of every
 * input's setter. BuildRenderTree places an EditForm and an error dialog side by side. The form's
 * content is built by BuildFormContent, which adds a tab strip; each tab's content method calls
 * AddInputRow and AddSalutationRow for the fields. A valid submit sends _firma through
 * FirmaController.PUT, and an invalid one sets ShowErrorDialog so the next render opens the modal
 * dialog.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Linq;
using System.Linq.Expressions;
using BWPMModels;
using Microsoft.EntityFrameworkCore;
using BlazorApp.Pages.Admin;
using BlazorApp.Controller;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;

namespace BlazorApp.Pages.Company
{
    /// <summary>
    /// Reachable at this path only for users in the Administrators role.
    /// </summary>
    [Route("/Company/Test")]
    [Microsoft.AspNetCore.Authorization.Authorize(Roles = "Administrators")]
    public class Test : ListBase
    {
        /// <summary>
        /// Holds the full list returned for the user; only its first entry is edited.
        /// </summary>
        public List<BWPMModels.Firma> Firmendaten { get; set; }
        /// <summary>
        /// Static, so one value is shared by every instance of this page across all users.
        /// </summary>
        public static int? pkey { get; set; }
        
        /// <summary>
        /// The bound model: inputs write into this instance directly, so at submit time it already
        /// holds the edits.
        /// </summary>
        private Firma _firma { get; set; } = new Firma();

        /// <summary>
        /// Drives the dialog's Visible attribute; it is changed by InvalidSubmit, CloseDialog and
        /// the dialog's VisibleChanged callback.
        /// </summary>
        private bool ShowErrorDialog { get; set; }

        private string userid = "";

        public bool Initial { get; set; } = true;


        /// <summary>
        /// Runs only when the DataAnnotations validation of _firma passes, and passes the edited
        /// object itself to the controller.
        /// </summary>
        public void Submit()
        {
            BlazorApp.Controller.FirmaController.PUT(_firma);
            
        }
        /// <summary>
        /// Runs when validation fails; the callback was created with this component as receiver, so
        /// the component re-renders and the dialog appears.
        /// </summary>
        public void InvalidSubmit()
        {
            ShowErrorDialog = true;
        }

        private void CloseDialog()
        {
            ShowErrorDialog = false;
        }
        private void SaveClick()
        {
        }

        /// <summary>
        /// Runs before the first render, so _firma is replaced before any field reads it.
        /// </summary>
        protected override async void OnInitialized()
        {
            // The lookup uses this fixed id string rather than anything taken from the signed-in
            // user.
            userid = "4c456017-85b9-4f34-a42c-f3ac534cc34f";
            Firmendaten = BlazorApp.Controller.FirmaController.GetByUserID(userid);
            // First() throws InvalidOperationException if the lookup returns an empty list, so the
            // page needs at least one company for this id.
            _firma = Firmendaten.First();
        }

        [Inject] Blazored.SessionStorage.ISessionStorageService sessionStorage { get; set; }

        /// <summary>
        /// The div with the form and the SfDialog are siblings, so the dialog sits outside the
        /// EditForm and its OK button cannot trigger a submit.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "control-section e-tab-section");
            builder.OpenComponent<EditForm>(2);
            builder.AddAttribute(3, "Model", _firma);
            // Both submit callbacks take an EditContext, which Submit and InvalidSubmit ignore;
            // the factory accepts parameterless handlers.
            builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, Submit));
            builder.AddAttribute(5, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, InvalidSubmit));
            // The lambda ignores the EditContext and returns BuildFormContent as the fragment, so
            // the same content renders on every pass.
            builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<SfDialog>(7);
            builder.AddAttribute(8, "Width", "250px");
            builder.AddAttribute(9, "IsModal", true);
            builder.AddAttribute(10, "Visible", ShowErrorDialog);
            // Keeps ShowErrorDialog in step when the dialog changes its own visibility, so the
            // next render does not reopen a dialog that has closed.
            builder.AddAttribute(11, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => ShowErrorDialog = value));
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildDialogContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the form body: a card holding the save button, then the validator, then the tabs.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-body");
            builder.OpenComponent<SfButton>(4);
            builder.AddAttribute(5, "IsPrimary", true);
            // SaveClick has no body, so a click on this button changes no state itself.
            builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveClick));
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Speichern")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // Hooks DataAnnotations attributes on the model into the EditContext; without it
            // OnValidSubmit would fire without attribute checks and ValidationMessage would show
            // nothing.
            builder.OpenComponent<DataAnnotationsValidator>(8);
            builder.CloseComponent();

            builder.OpenComponent<SfTab>(9);
            builder.AddAttribute(10, "ID", "BlazorTab");
            builder.AddAttribute(11, "Height", "390");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildTabs);
            builder.CloseComponent();
        }

        /// <summary>
        /// Tab order follows the calls below: contact data first, training details second.
        /// </summary>
        private void BuildTabs(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TabItems>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(items =>
            {
                AddTabItem(items, 0, "Kontakt-Daten", BuildContactTab);
                AddTabItem(items, 1, "Angaben zur Ausbildung", BuildTrainingTab);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps one tab in a region so each TabItem's numbering starts at 0 whatever sequence the
        /// caller passes; sequence 0 and 1 keep the two tabs apart.
        /// </summary>
        private void AddTabItem(RenderTreeBuilder builder, int sequence, string headerText, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TabItem>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<TabHeader>(0);
                header.AddAttribute(1, "Text", headerText);
                header.CloseComponent();
            }));
            // ContentTemplate receives the content method as a RenderFragment, so the tab renders
            // it only when the tab component asks for it.
            builder.AddAttribute(2, "ContentTemplate", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds two side-by-side cards, address data on the left and contact person on the right,
        /// inside one row div.
        /// </summary>
        private void BuildContactTab(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-md-6");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "card-body");
            builder.AddMarkupContent(8, "<h5 class=\"card-title\">Adress-Daten</h5>");
            builder.OpenElement(9, "form");
            // Each call passes the current value, a setter and an expression for the same field;
            // all three must name the same property or validation messages attach to the wrong
            // field.
            AddInputRow<InputText>(builder, 10, "nameZ1", "Name", "namez1", "Firmenname", _firma.nameZ1, value => _firma.nameZ1 = value, () => _firma.nameZ1);
            AddInputRow<InputText>(builder, 11, "nameZ2", "Zusatz", "nameZ2", "Zusatz", _firma.nameZ2, value => _firma.nameZ2 = value, () => _firma.nameZ2);
            AddInputRow<InputText>(builder, 12, "strasse", "Strasse", "strasse", "Strasse", _firma.strasse, value => _firma.strasse = value, () => _firma.strasse);
            AddInputRow<InputText>(builder, 13, "plz", "PLZ", "plz", "Postleitzahl", _firma.plz, value => _firma.plz = value, () => _firma.plz);
            AddInputRow<InputText>(builder, 14, "ort", "Ort", "ort", "Ort", _firma.ort, value => _firma.ort = value, () => _firma.ort);
            builder.AddMarkupContent(15, "<hr>");
            AddInputRow<InputText>(builder, 16, "telefon", "Telefon", "tel", "Telefon-Nummer", _firma.tel, value => _firma.tel = value, () => _firma.tel);
            // The extra arguments add required and type="email", which only set HTML attributes on
            // the input, apart from any DataAnnotations rules on the model.
            AddInputRow<InputText>(builder, 17, "email", "E-Mail", "mail", "E-Mail", _firma.mail, value => _firma.mail = value, () => _firma.mail, true, "email");
            AddInputRow<InputText>(builder, 18, "web", "Internet", "internet", "Internet", _firma.web, value => _firma.web = value, () => _firma.web);
            AddInputRow<InputTextArea>(builder, 19, "Bemerkungen", "Bemerkung", "bemerkung", "Internet", _firma.bemerkung, value => _firma.bemerkung = value, () => _firma.bemerkung);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-md-6");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "card");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "card-body");
            builder.AddMarkupContent(26, "<h5 class=\"card-title\">Ansprechperson</h5>");
            builder.OpenElement(27, "form");
            // The salutation is an int? field, so it uses its own select row instead of
            // AddInputRow, which handles only strings.
            AddSalutationRow(builder, 28);
            AddInputRow<InputText>(builder, 29, "ansprechperson_anme", "Name", "ansprechperson_name", "Name Ansprechperson", _firma.ansprechperson_name, value => _firma.ansprechperson_name = value, () => _firma.ansprechperson_name);
            AddInputRow<InputText>(builder, 30, "ansprechperson_vorname", "Vorname", "ansprechperson_vorname", "Vorname Ansprechperson", _firma.ansprechperon_vorname, value => _firma.ansprechperon_vorname = value, () => _firma.ansprechperon_vorname);
            AddInputRow<InputText>(builder, 31, "briefanrede", "Briefanrede", "briefanrede", "gewünschte Briefanrede", _firma.briefanrede, value => _firma.briefanrede = value, () => _firma.briefanrede);
            AddInputRow<InputText>(builder, 32, "handy", "Telefon", "handy", "Telefon", _firma.handy, value => _firma.handy = value, () => _firma.handy);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Builds a single card with two multi-line fields for training-site details and remarks.
        /// </summary>
        private void BuildTrainingTab(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-10");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "card-body");
            builder.AddMarkupContent(6, "<h5 class=\"card-title\">Allgemeine Angaben</h5>");
            builder.OpenElement(7, "form");
            AddInputRow<InputTextArea>(builder, 8, "ausbildung_Standort", "Ausbildungsstandort", "ausbildung_Standort", "Allgmeine Angaben über Ausbildungsstandort", _firma.ausbildungsstandort, value => _firma.ausbildungsstandort = value, () => _firma.ausbildungsstandort);
            AddInputRow<InputTextArea>(builder, 9, "ausbildung_bemerkung", "Bemerkung", "ausbildung_bemerkung", "Allgemeine Bemerkungen zu den Ausbildungen", _firma.ausbildungsbemerkung, value => _firma.ausbildungsbemerkung = value, () => _firma.ausbildungsbemerkung);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits one labelled form row; TInput must be a string input component such as InputText
        /// or InputTextArea.
        /// </summary>
        private void AddInputRow<TInput>(RenderTreeBuilder builder, int sequence, string labelFor, string label, string id, string placeholder,
            string value, Action<string> setValue, Expression<Func<string>> valueExpression, bool required = false, string typeOf = null)
            where TInput : InputBase<string>
        {
            // The region gives this row a private sequence space, so the fixed numbers 0 to 15
            // below can repeat for every row without confusing the renderer's diff.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-group row");
            builder.AddMarkupContent(2, $"<label for=\"{labelFor}\" class=\"col-2 col-form-label\">{label}</label>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-10");
            builder.OpenComponent<TInput>(5);
            builder.AddAttribute(6, "id", id);
            builder.AddAttribute(7, "class", "form-control");
            builder.AddAttribute(8, "placeholder", placeholder);
            // Optional attributes keep fixed sequence numbers 9 and 10 whether or not they are
            // added, so the diff still lines up across renders.
            if (required)
            {
                builder.AddAttribute(9, "required", "required");
            }
            if (typeOf != null)
            {
                builder.AddAttribute(10, "type", typeOf);
            }
            // Value, ValueChanged and ValueExpression together are what @bind-Value produces;
            // InputBase needs ValueExpression to find the field, and throws without it.
            builder.AddAttribute(11, "Value", value);
            builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddAttribute(13, "ValueExpression", valueExpression);
            builder.CloseComponent();
            // Uses the same expression as the input, so it shows messages for that field only.
            builder.OpenComponent<ValidationMessage<string>>(14);
            builder.AddAttribute(15, "For", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void AddSalutationRow(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-group row");
            builder.AddMarkupContent(2, "<label for=\"Anrede\" class=\"col-2 col-form-label\">Anrede</label>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-10");
            builder.OpenElement(5, "select");
            builder.AddAttribute(6, "id", "Anrede");
            builder.AddAttribute(7, "name", "Anrede");
            builder.AddAttribute(8, "class", "form-control");
            // Formats the current value for the DOM, for example 2 becomes "2" and selects the
            // Frau option; null gives no matching option.
            builder.AddAttribute(9, "value", BindConverter.FormatValue(_firma.anrede));
            // The binder turns the option's string into int?, so picking Frau stores 2 in anrede.
            builder.AddAttribute(10, "onchange", EventCallback.Factory.CreateBinder(this, new Action<int?>(value => _firma.anrede = value), _firma.anrede));
            // Tells the renderer that the change event updates value, so it does not reapply a
            // stale value over the user's choice.
            builder.SetUpdatesAttributeName("value");
            builder.OpenElement(11, "option");
            builder.AddAttribute(12, "value", "1");
            builder.AddContent(13, "Herr");
            builder.CloseElement();
            builder.OpenElement(14, "option");
            builder.AddAttribute(15, "value", "2");
            builder.AddContent(16, "Frau");
            builder.CloseElement();
            builder.OpenElement(17, "option");
            builder.AddAttribute(18, "value", "3");
            builder.AddContent(19, "Damen und Herren");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The dialog shows a fixed header and message about an incomplete form, and one OK button.
        /// </summary>
        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogTemplates>(0);
            builder.AddAttribute(1, "Header", (RenderFragment)(header => header.AddMarkupContent(0, " Formmular unvollständig ")));
            builder.AddAttribute(2, "Content", (RenderFragment)(content => content.AddMarkupContent(0, " Bitte das Formular vollständig ausfüllen. ")));
            builder.CloseComponent();

            builder.OpenComponent<DialogButtons>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(buttons =>
            {
                buttons.OpenComponent<DialogButton>(0);
                buttons.AddAttribute(1, "Content", "OK");
                buttons.AddAttribute(2, "IsPrimary", true);
                // CloseDialog clears ShowErrorDialog, and the re-render after the callback hides
                // the dialog.
                buttons.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
                buttons.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
