/*
 * Lets a signed-in company user record job offers and then view, edit and deactivate them in a
 * grid. The render tree is built by hand: reusable helpers produce list boxes, drop-downs, text
 * boxes and grid columns, and each one writes its value straight back into a field of this class.
 * OnInitializedAsync loads the lookup lists and the firm. OnAfterRenderAsync runs once after the
 * first render; it checks the session ids against the signed-in user, loads the grid data and the
 * seat numbers, and writes the checked ids back to session storage. Inserts go through einfuegen,
 * while the grid's own edit dialog and delete go through OnBeginHandler and OnCompletedHandler.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Identity;
using BWPMModels;
using BlazorApp.Controller;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Blazored.SessionStorage;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Popups;
using System.Security.Claims;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using System.Threading.Tasks;

namespace BlazorApp.Pages.Company
{
    /// <summary>
    /// The page is reached at this route and inherits authenticationStateTask and the
    /// Value-independent list behaviour from ListBase.
    /// </summary>
    [Route("/Company/Berufsangebot")]
    public class Berufsangebot : BlazorApp.Pages.Admin.ListBase
    {
        /// <summary>
        /// Holds FirmaID and UserID across pages; both lifecycle methods read them, and after the
        /// first render the checked values are written back.
        /// </summary>
        [Inject]
        private ISessionStorageService sessionStorage { get; set; }
        public string fid { get; set; } = "";
        /// <summary>
        /// Drop-down selections are kept as strings because the drop-downs bind string values;
        /// einfuegen parses them to int, and a value that cannot be parsed counts as 0, meaning not
        /// chosen.
        /// </summary>
        public string PlatzID = "1";
        public string KlassenTypID = "1";

        /// <summary>
        /// Bound two-way to the three multiline boxes and copied into each new offer; nothing
        /// clears them after an insert, so the same text is reused for the next one.
        /// </summary>
        public string bemerkung { get; set; } = "";
        public string schuelerbemerkung { get; set; } = "";
        public string standortbemerkung { get; set; } = "";



        /// <summary>
        /// An HTML fragment that einfuegen builds, one "&lt;br/&gt;"-terminated line per missing
        /// choice, and that the dialog renders as markup.
        /// </summary>
        private string message = "";
        /// <summary>
        /// Filled from session storage after the first render and replaced by the first claim's
        /// value when the two differ; stamped as mutierer on every save.
        /// </summary>
        private string userid = "";
        //------State Berufsliste------------------
        public string[] BerufID;
        public List<Beruf> berufe = new List<Beruf>();
        /// <summary>
        /// Loaded from the controller when the component is constructed, then copied into the flat
        /// Beruf shape in OnInitializedAsync for the list box and the foreign-key column.
        /// </summary>
        public List<BWPMModels.Beruf> _berufe { get; set; } = BlazorApp.Controller.BerufController.GetAllAktiveData(); 
        /// <summary>
        /// Captured from the Berufe list box through the reference callback passed to ListBox.
        /// </summary>
        private SfListBox<string[], Beruf> Berufsliste { get; set; }
        //----------------------------
        //------State Zeiten------------------
        public string[] ZeitID;
        public List<Zeit> zeiten = new List<Zeit>();
        /// <summary>
        /// Loaded at construction like _berufe and copied into the flat Zeit list in
        /// OnInitializedAsync.
        /// </summary>
        public List<Zeiten> _zeiten { get; set; } = BlazorApp.Controller.ZeitenController.GetAllAktiveData();
        //----------------------------
        //------State Klassentyp------------------

        public List<Klassentyp> klassentyp { get; set; } = BlazorApp.Controller.KlassentypController.GetAllAktiveData();
        //----------------------------
        //------------popup-----------
        public bool ShowDialog = false;
        //----------------------------
        //------State Ansprechpartner-------------
        public List<BWPMModels.Ansprechpartner> ansprechpartner { get; set; }
        public string[] AnsprechpartnerID;
        /// <summary>
        /// The firm's contacts in the two-property AP shape; get_ansprechpartner rebuilds it, and
        /// the list box and grid column both read it.
        /// </summary>
        public List<AP> lap = new List<AP>();
        /// <summary>
        /// Stays empty until the first render completes, then holds the choices 1 to 50 for the
        /// maximum number of seats.
        /// </summary>
        public List<Plaetze> plaetze = new List<Plaetze>();

        //----------------------------
        public class AP
        {
            public int ID { get; set; }
            public string name { get; set; }
        }
        //----------------------------
        //------State Firmaname-------------
        public List<BWPMModels.Firma> Firmendaten { get; set; }
        /// <summary>
        /// The firm id as a string; it is set only after it has been matched against the user's own
        /// firms, and it is parsed whenever data is loaded or saved.
        /// </summary>
        private string firmaid = "";
        //----------------------------
        //--------------state Grid-------------
        private SfGrid<Firmaberuf> Grid { get; set; }
        /// <summary>
        /// Null until the first render loads it; einfuegen reloads it after each insert, and
        /// DataHandler uses its count to work out the number of pages.
        /// </summary>
        public List<Firmaberuf> GridData { get; set; }

        /// <summary>
        /// Sequence numbers here are fixed literals so Blazor can match elements between renders;
        /// helpers that render several parts open their own region, so their inner numbers can
        /// start at 0 again.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Berufsangebot</h3> (Bitte erfassen Sie Ihr Berufsangebot)\r\n<hr>\r\n<p></p>\r\n");
            //------Auswahl------------------
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "control-section e-tab-section");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row");
            // Each list box gets a setter lambda for ValueChanged and a getter expression for
            // ValueExpression, which together give two-way binding; only this box also captures
            // its component reference.
            Spalte(builder, 5, "Berufe", ListBox(berufe, BerufID, value => BerufID = value, () => BerufID, "bezeichnung", "id", true, value => Berufsliste = (SfListBox<string[], Beruf>)value));
            Spalte(builder, 6, "Ansprechperson", ListBox(lap, AnsprechpartnerID, value => AnsprechpartnerID = value, () => AnsprechpartnerID, "name", "ID", false, null));
            Spalte(builder, 7, "Zeiten", ListBox(zeiten, ZeitID, value => ZeitID = value, () => ZeitID, "bezeichnung", "id", true, null));
            // The method group converts to a RenderFragment, so Plaetzeauswahl renders both
            // drop-downs inside this column.
            Spalte(builder, 8, "Plätze", Plaetzeauswahl);
            builder.CloseElement();
            builder.AddMarkupContent(9, "<hr>\r\n<p></p>");
            builder.CloseElement();
            //------Bemerkungen------------------
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "control-section e-tab-section");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row");
            Spalte(builder, 14, "Bemerkung", Textfeld("Allgemeine Bemerkung", bemerkung, value => bemerkung = value, () => bemerkung));
            Spalte(builder, 15, "Hinweis für den Schüler", Textfeld("Hinweise für Schüler", schuelerbemerkung, value => schuelerbemerkung = value, () => schuelerbemerkung));
            Spalte(builder, 16, "Hinweis zum Standortler", Textfeld("Hinweise bezüglich Standort", standortbemerkung, value => standortbemerkung = value, () => standortbemerkung));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(17, "<p></p>");
            //------Einfügen------------------
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "control-section e-tab-section");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "content-wrapper");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "row");
            builder.OpenComponent<SfButton>(24);
            // A click runs einfuegen, which validates the selections, saves a new offer and
            // reloads the grid.
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, einfuegen));
            builder.AddAttribute(26, "CssClass", "e-flat");
            builder.AddAttribute(27, "IsPrimary", true);
            builder.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Einfügen")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            //------Angebot------------------
            builder.AddMarkupContent(29, "<hr>\r\n<h3>Ihr Angebot</h3>\r\n");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "col-lg-12 control-section");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "content-wrapper");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "row");
            builder.OpenComponent<SfGrid<Firmaberuf>>(36);
            // On the first render GridData is still null; the grid receives the loaded list on the
            // re-render that OnAfterRenderAsync requests.
            builder.AddAttribute(37, "DataSource", GridData);
            builder.AddAttribute(38, "AllowPaging", true);
            builder.AddAttribute(39, "AllowSorting", true);
            builder.AddAttribute(40, "Toolbar", new List<string>() { "Edit", "Delete" });
            builder.AddAttribute(41, "ChildContent", (RenderFragment)Tabelleninhalt);
            // Grid stays null until this capture runs, so einfuegen, OnCompletedHandler and
            // DataHandler can only use it after the first render.
            builder.AddComponentReferenceCapture(42, value => Grid = (SfGrid<Firmaberuf>)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenComponent<SfTextBox>(43);
            builder.AddAttribute(44, "Value", fid);
            builder.CloseComponent();
            //------Dialog------------------
            builder.OpenComponent<SfDialog>(45);
            builder.AddAttribute(46, "Width", "350px");
            builder.AddAttribute(47, "IsModal", true);
            // Visible follows ShowDialog, and VisibleChanged copies the dialog's own closing back
            // into the field so the next render does not reopen it.
            builder.AddAttribute(48, "Visible", ShowDialog);
            builder.AddAttribute(49, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => ShowDialog = value));
            builder.AddAttribute(50, "ChildContent", (RenderFragment)Dialoginhalt);
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps one titled column in a region so each caller needs only one outer sequence number,
        /// here 5 to 8 and 14 to 16.
        /// </summary>
        private static void Spalte(RenderTreeBuilder builder, int sequence, string titel, RenderFragment inhalt)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-sm");
            builder.AddMarkupContent(2, "<h4>" + titel + "</h4>");
            builder.AddContent(3, inhalt);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds a list box over any item type; text and value are property names looked up on
        /// TItem, for example "bezeichnung" and "id" for Beruf, and they must match exactly.
        /// </summary>
        private RenderFragment ListBox<TItem>(IEnumerable<TItem> daten, string[] wert, System.Action<string[]> setzen, Expression<Func<string[]>> ausdruck, string text, string value, bool einzelauswahl, System.Action<object> referenz) => builder =>
        {
            builder.OpenComponent<SfListBox<string[], TItem>>(0);
            builder.AddAttribute(1, "DataSource", daten);
            builder.AddAttribute(2, "Height", "200px");
            builder.AddAttribute(3, "Value", wert);
            builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string[]>(this, setzen));
            builder.AddAttribute(5, "ValueExpression", ausdruck);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(einstellungen =>
            {
                // True adds single-selection settings without checkboxes; when it is false no
                // selection settings are rendered and the component's defaults apply.
                if (einzelauswahl)
                {
                    einstellungen.OpenComponent<ListBoxSelectionSettings>(0);
                    einstellungen.AddAttribute(1, "Mode", Syncfusion.Blazor.DropDowns.SelectionMode.Single);
                    einstellungen.AddAttribute(2, "ShowCheckbox", false);
                    einstellungen.CloseComponent();
                }
                // Keeps sequence 3 whether or not the block above was rendered, so the numbering
                // stays stable.
                einstellungen.OpenComponent<ListBoxFieldSettings>(3);
                einstellungen.AddAttribute(4, "Text", text);
                einstellungen.AddAttribute(5, "Value", value);
                einstellungen.CloseComponent();
            }));
            // Captures the component reference only when a callback is given; of the three list
            // boxes, only Berufe passes one.
            if (referenz != null)
            {
                builder.AddComponentReferenceCapture(7, referenz);
            }
            builder.CloseComponent();
        };

        /// <summary>
        /// Builds a drop-down bound to a single string value; value and text name the key and
        /// display properties of TItem.
        /// </summary>
        private RenderFragment DropDown<TItem>(string platzhalter, IEnumerable<TItem> daten, string wert, System.Action<string> setzen, Expression<Func<string>> ausdruck, string value, string text) => builder =>
        {
            builder.OpenComponent<SfDropDownList<string, TItem>>(0);
            builder.AddAttribute(1, "Placeholder", platzhalter);
            builder.AddAttribute(2, "DataSource", daten);
            builder.AddAttribute(3, "Value", wert);
            builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, setzen));
            builder.AddAttribute(5, "ValueExpression", ausdruck);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(einstellungen =>
            {
                einstellungen.OpenComponent<DropDownListFieldSettings>(0);
                einstellungen.AddAttribute(1, "Value", value);
                einstellungen.AddAttribute(2, "Text", text);
                einstellungen.CloseComponent();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Builds a multiline text box bound two-way through the given setter and getter.
        /// </summary>
        private RenderFragment Textfeld(string platzhalter, string wert, System.Action<string> setzen, Expression<Func<string>> ausdruck) => builder =>
        {
            builder.OpenComponent<SfTextBox>(0);
            builder.AddAttribute(1, "Multiline", true);
            builder.AddAttribute(2, "Placeholder", platzhalter);
            builder.AddAttribute(3, "Value", wert);
            builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, setzen));
            builder.AddAttribute(5, "ValueExpression", ausdruck);
            builder.CloseComponent();
        };

        /// <summary>
        /// Renders the seat-count drop-down over plaetze and the Klassentyp drop-down, each with a
        /// label above it.
        /// </summary>
        private void Plaetzeauswahl(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<label>Max. Anzahl Plätze</label>\r\n");
            // Choosing the entry with text "5" sets PlatzID to "5", which einfuegen later stores
            // as anzahl 5.
            builder.AddContent(1, DropDown("Max. Anzahl Plätze", plaetze, PlatzID, value => PlatzID = value, () => PlatzID, "id", "text"));
            builder.AddMarkupContent(2, "<label>Klassentyp</label>\r\n");
            builder.AddContent(3, DropDown("Klassentyp", klassentyp, KlassenTypID, value => KlassenTypID = value, () => KlassenTypID, "ID", "bezeichnung"));
            builder.AddMarkupContent(4, "<p></p>");
        }

        /// <summary>
        /// Configures the grid: five page links, a page-size picker, dialog editing and single-row
        /// selection, and wires the action events to the handlers below.
        /// </summary>
        private void Tabelleninhalt(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridPageSettings>(0);
            builder.AddAttribute(1, "PageCount", 5);
            builder.AddAttribute(2, "PageSizes", true);
            builder.CloseComponent();
            builder.OpenComponent<GridEditSettings>(3);
            builder.AddAttribute(4, "AllowAdding", true);
            builder.AddAttribute(5, "AllowDeleting", true);
            builder.AddAttribute(6, "AllowEditing", true);
            // In dialog mode the grid raises OnActionBegin with RequestType Save when the dialog
            // is confirmed, and OnBeginHandler persists the row at that point.
            builder.AddAttribute(7, "Mode", EditMode.Dialog);
            builder.CloseComponent();
            builder.OpenComponent<GridEvents<Firmaberuf>>(8);
            builder.AddAttribute(9, "OnActionBegin", EventCallback.Factory.Create<ActionEventArgs<Firmaberuf>>(this, OnBeginHandler));
            builder.AddAttribute(10, "OnActionComplete", EventCallback.Factory.Create<ActionEventArgs<Firmaberuf>>(this, OnCompletedHandler));
            builder.AddAttribute(11, "OnDataBound", EventCallback.Factory.Create<BeforeDataBoundArgs<Firmaberuf>>(this, RowDataBoundHandler));
            builder.CloseComponent();
            builder.OpenComponent<GridSelectionSettings>(12);
            builder.AddAttribute(13, "Type", SelectionType.Single);
            builder.CloseComponent();
            builder.OpenComponent<GridColumns>(14);
            builder.AddAttribute(15, "ChildContent", (RenderFragment)Tabellenspalten);
            builder.CloseComponent();
        }

        /// <summary>
        /// A checkbox column, the hidden key, plain columns and foreign-key columns; only anzahl
        /// and the three remark columns are visible among the plain ones.
        /// </summary>
        private void Tabellenspalten(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Type", ColumnType.CheckBox);
            builder.AddAttribute(2, "AllowFiltering", false);
            builder.AddAttribute(3, "AllowSorting", false);
            builder.AddAttribute(4, "Width", "60");
            builder.CloseComponent();
            builder.OpenComponent<GridColumn>(5);
            // ID is the primary key that SetRowData and DataHandler look rows up by; it is hidden
            // and cannot be entered when adding.
            builder.AddAttribute(6, "Field", "ID");
            builder.AddAttribute(7, "HeaderText", "Id");
            builder.AddAttribute(8, "IsPrimaryKey", true);
            builder.AddAttribute(9, "AllowAdding", false);
            builder.AddAttribute(10, "Visible", false);
            builder.AddAttribute(11, "Width", "60");
            builder.CloseComponent();
            // firmaID is kept in the row model but not shown.
            GridSpalte(builder, 12, "firmaID", "Firmaid", false);
            FremdSpalte(builder, 13, "berufID", "Beruf", "id", "bezeichnung", berufe);
            FremdSpalte(builder, 14, "ansprechpartnerID", "Ansprechpartner", "ID", "name", lap);
            FremdSpalte(builder, 15, "zeitID", "Zeit", "id", "bezeichnung", zeiten);
            FremdSpalte(builder, 16, "klassetypID", "Klassentyp", "ID", "bezeichnung", klassentyp);
            GridSpalte(builder, 17, "anzahl", "Anzahl", true);
            GridSpalte(builder, 18, "bemerkung", "Bemerkung", true);
            GridSpalte(builder, 19, "schuelerbemerkung", "Schuelerbemerkung", true);
            GridSpalte(builder, 20, "standortbemerkung", "Standortbemerkung", true);
            GridSpalte(builder, 21, "minzuteilung", "Minzuteilung", false);
            GridSpalte(builder, 22, "aktiv", "Aktiv", false, anzeigeAlsCheckbox: true);
            GridSpalte(builder, 23, "erstellt_am", "Erstellt_am", false, datum: true);
            GridSpalte(builder, 24, "mutiert_am", "Mutiert_am", false, datum: true);
            GridSpalte(builder, 25, "mutierer", "Mutierer", false);
        }

        /// <summary>
        /// Renders one plain column; the optional attributes use fixed sequence numbers 5 to 7 so
        /// conditional output does not shift the numbering.
        /// </summary>
        private static void GridSpalte(RenderTreeBuilder builder, int sequence, string feld, string titel, bool sichtbar, bool anzeigeAlsCheckbox = false, bool datum = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<GridColumn>(0);
            builder.AddAttribute(1, "Field", feld);
            builder.AddAttribute(2, "HeaderText", titel);
            builder.AddAttribute(3, "Width", "100");
            builder.AddAttribute(4, "Visible", sichtbar);
            if (anzeigeAlsCheckbox)
            {
                builder.AddAttribute(5, "DisplayAsCheckBox", true);
            }
            if (datum)
            {
                // The "d" format shows the date part only, in the short date pattern.
                builder.AddAttribute(6, "Format", "d");
                builder.AddAttribute(7, "Type", ColumnType.Date);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a column that stores an id but displays the matching text from daten; for
        /// example a berufID of 7 shows the bezeichnung of the Beruf whose id is 7.
        /// </summary>
        private static void FremdSpalte<TItem>(RenderTreeBuilder builder, int sequence, string feld, string titel, string schluessel, string anzeige, IEnumerable<TItem> daten)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<GridForeignColumn<TItem>>(0);
            builder.AddAttribute(1, "Field", feld);
            builder.AddAttribute(2, "HeaderText", titel);
            builder.AddAttribute(3, "ForeignKeyField", schluessel);
            builder.AddAttribute(4, "ForeignKeyValue", anzeige);
            builder.AddAttribute(5, "ForeignDataSource", daten);
            builder.AddAttribute(6, "Width", "150");
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Dialog body: a fixed header, the validation message, and an OK button that runs
        /// CloseDialog.
        /// </summary>
        private void Dialoginhalt(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogTemplates>(0);
            builder.AddAttribute(1, "Header", (RenderFragment)(kopf => kopf.AddContent(0, " Angaben sind unvollständig ")));
            // Cast to MarkupString so the "<br/>" separators that einfuegen writes become line
            // breaks rather than literal text.
            builder.AddAttribute(2, "Content", (RenderFragment)(inhalt => inhalt.AddContent(0, (MarkupString)message)));
            builder.CloseComponent();
            builder.OpenComponent<DialogButtons>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(knoepfe =>
            {
                knoepfe.OpenComponent<DialogButton>(0);
                knoepfe.AddAttribute(1, "Content", "OK");
                knoepfe.AddAttribute(2, "IsPrimary", true);
                knoepfe.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseDialog));
                knoepfe.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Copies the lookup lists into flat shapes, picks the firm, and fills the contacts before
        /// the first render.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {

            // Each Beruf keeps only ID and bezeichnung, under the lowercase names that the list
            // box and grid field strings expect.
            foreach (BWPMModels.Beruf f in _berufe)
            {
                Beruf B = new Beruf();
                B.id = f.ID;
                B.bezeichnung = f.bezeichnung;
                berufe.Add(B);
            }
            foreach (Zeiten Z in _zeiten)
            {
                Zeit Z1 = new Zeit();
                Z1.id = Z.ID;
                Z1.bezeichnung = Z.bezeichnung;
                zeiten.Add(Z1);
            }
            string sessionFirmaid = await sessionStorage.GetItemAsync<string>("FirmaID");
            // Only a firm of the signed-in user counts: session storage is the browser's, where it can be changed.
            AuthenticationState authState = await authenticationStateTask;
            // The value of the user's first claim is used as the user id to look up the firms.
            Firmendaten = BlazorApp.Controller.FirmaController.GetByUserID(authState.User.Claims.FirstOrDefault()?.Value);
            if (!Firmendaten.Any(f => f.ID.ToString() == sessionFirmaid))
            {
                // Falls back to the user's first firm; this relies on the user having at least one
                // firm, because First is used.
                sessionFirmaid = Firmendaten.First().ID.ToString();
            }
            firmaid = sessionFirmaid;
            // Filling the contacts here lets the Ansprechperson list show on the first render.
            get_ansprechpartner(firmaid);


        }


        /// <summary>
        /// Runs only for the first render, so the grid load, the session write-back and the seat
        /// list happen once per page instance.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (!firstRender)
            {
                return;
            }

            // The session value is read first and then overwritten by the claim's value whenever
            // the two differ.
            userid = await sessionStorage.GetItemAsync<string>("UserID");
            AuthenticationState authState = await authenticationStateTask;
            // Only the signed-in user's own id counts, as for the firm in OnInitializedAsync.
            if (userid != authState.User.Claims.FirstOrDefault()?.Value)
            {
                userid = authState.User.Claims.FirstOrDefault()?.Value;
            }

            // The firm is read from the session again and checked against Firmendaten, which
            // OnInitializedAsync has already loaded.
            firmaid = await sessionStorage.GetItemAsync<string>("FirmaID");
            //write session to variable if firmaid not in Session or not a firm of the user
            if (!Firmendaten.Any(f => f.ID.ToString() == firmaid))
            {
                firmaid = Firmendaten.First().ID.ToString();

            }

            // A firm id that cannot be converted leaves GridData unchanged and the contacts as
            // they were; the empty catch hides that error.
            try
            {
                GridData = BlazorApp.Controller.FirmaberufController.GetAllAktiveByFirmaID(Convert.ToInt32(firmaid));
                get_ansprechpartner(firmaid);
            }
            catch
            {
            }

            // Waits 200 ms before the session writes.
            await Task.Delay(200);
            try
            {
                // Stores the checked firm and user ids so later page loads start from matching
                // values; write errors are ignored.
                await sessionStorage.SetItemAsync("FirmaID", firmaid);
                await sessionStorage.SetItemAsync("UserID", userid);
            }
            catch
            {

            }


            // Adds the entries 1 to 50 with i as both key and text; the loop runs once because of
            // the first-render guard.
            for (int i = 1; i < 51; i++)
            {
                plaetze.Add(new Plaetze() { id = i, text = i.ToString() });
            }
            // Both drop-downs start at "1", the first seat count and the Klassentyp with ID 1.
            PlatzID = "1";
            KlassenTypID = "1";
            // The lists and the offer loaded above show only after one more render.
            StateHasChanged();
        }

        
        /// <summary>
        /// Möchte man weitera Spalten behilden, fügt man sie hier wie bei Ansprechpartner hinzu 
        /// </summary>
        /// <param name="firmaid"></param>
        private void get_ansprechpartner(string firmaid)
        {
            // An empty id returns early and leaves the current contact list untouched.
            if (firmaid == "")
            {
                return;
            }
            // The list is cleared first because this method runs both in OnInitializedAsync and
            // after the first render, and it would otherwise hold every contact twice.
            lap.Clear();
            ansprechpartner = BlazorApp.Controller.AnsprechpartnerController.GetAllAktivDataByFirmaID(Convert.ToInt32(firmaid));
            foreach (BWPMModels.Ansprechpartner ap in ansprechpartner)
            {
                AP A = new AP();
                A.ID = ap.ID;
                A.name = ap.name;
                lap.Add(A);
            }

        }

        /// <summary>
        /// Validates all five choices, shows every missing one at once, and otherwise saves a new
        /// active offer for the current firm.
        /// </summary>
        public void einfuegen()
        {
            //Check for entries to Berufsliste
            //Check for enteies to Ansprechpartner
            //Check for entries to Zeiten
            //Check for keine leere Plätze
            //Save rec
            message = "";
            int berufid = 0;
            int ansprechpartnerID = 0;
            int zeitenID = 0;
            int platzid = 0;
            int klassenid = 0;
            // A null or empty selection array or a non-numeric value throws, and the empty catch
            // leaves the id at 0; for example BerufID ["7"] gives 7, and null gives 0.
            try
            {
                berufid = Convert.ToInt32(BerufID[0]);
            }
            catch { }
            try
            {
                ansprechpartnerID = Convert.ToInt32(AnsprechpartnerID[0]);
            }
            catch { }
            try
            {
                zeitenID = Convert.ToInt32(ZeitID[0]);
            }
            catch { }
            try
            {
                platzid = Convert.ToInt32(PlatzID);
            }
            catch { }
            try
            {
                klassenid = Convert.ToInt32(KlassenTypID);
            }
            catch { }

            // Each check appends its own line, so with no Beruf and no Zeit chosen the message has
            // two lines.
            if (berufid == 0)
            {
                message += "- Bitte einen Beruf auswählen<br/>";
            }

            if (ansprechpartnerID == 0)
            {
                message += "- Bitte einen Ansprechpartner auswählen<br/>";
            }

            if (zeitenID == 0)
            {
                message += "- Bitte einen Zeit auswählen<br/>";
            }

            if (platzid == 0)
            {
                message += "- Bitte Anzahl Plätze auswählen<br/>";
            }

            if (klassenid == 0)
            {
                message += "- Bitte Klassentyp auswählen<br/>";
            }
            // Any message opens the dialog and returns before anything is saved.
            if (message != "")
            {
                ShowDialog = true;
                return;
            }

            Firmaberuf f = new Firmaberuf();
            // firmaid has already been checked against the user's firms during initialization.
            f.firmaID = Convert.ToInt32(firmaid);
            f.berufID = berufid;
            f.ansprechpartnerID = ansprechpartnerID;
            f.zeitID = zeitenID;
            // The seat-count drop-down's value becomes the offer's anzahl.
            f.anzahl = platzid;


            f.klassetypID = klassenid;
            f.erstellt_am = System.DateTime.Now;
            f.mutiert_am = System.DateTime.Now;
            f.aktiv = true;
            f.mutierer = userid;
            f.bemerkung = bemerkung;
            f.schuelerbemerkung = schuelerbemerkung;
            f.standortbemerkung = standortbemerkung;


            // After the save the list is reloaded from the controller and the grid is refreshed,
            // so the new offer appears.
            BlazorApp.Controller.FirmaberufController.POST(f);
            GridData = BlazorApp.Controller.FirmaberufController.GetAllAktiveByFirmaID(Convert.ToInt32(firmaid));
            Grid.Refresh();


        }
        private void CloseDialog()
        {
            ShowDialog = false;
        }
        /// <summary>
        /// Persists the grid's own edits before the grid completes them: Save either inserts or
        /// updates, and Delete marks the record inactive.
        /// </summary>
        private async Task OnBeginHandler(ActionEventArgs<Firmaberuf> Args)
        {
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                // Action "Add" means a new row from the grid dialog; it gets timestamps, the
                // current user and aktiv true.
                if (Args.Action == "Add")
                {
                    Args.Data.erstellt_am = System.DateTime.Now;
                    Args.Data.mutierer = userid;
                    Args.Data.mutiert_am = System.DateTime.Now;
                    Args.Data.aktiv = true;
                    // POST returns the new id; it is stored on the row and in Value so
                    // OnCompletedHandler can find and select the row.
                    Args.Data.ID = BlazorApp.Controller.FirmaberufController.POST(Args.Data);
                    Value = Args.Data.ID;
                }
                else
                {
                    Args.Data.mutierer = userid.ToString();
                    Args.Data.mutiert_am = System.DateTime.Now;
                    BlazorApp.Controller.FirmaberufController.PUT(Args.Data);
                }
            }
            // The record is kept and updated with aktiv false through PUT rather than being
            // removed.
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Delete)
            {
                Args.Data.aktiv = false;
                Args.Data.mutierer = userid;
                Args.Data.mutiert_am = System.DateTime.Now;
                BlazorApp.Controller.FirmaberufController.PUT(Args.Data);
            }



        }
        //set the table focus to the new inserted or modified row

        public async Task OnCompletedHandler(ActionEventArgs<Firmaberuf> Args)
        {
            // After a save, the row data is written into the grid by ID, then DataHandler finds
            // the page and position of that row so it can be selected.
            if (Args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                await Grid.SetRowData(Args.Data.ID, Args.Data);
                Value = Args.Data.ID;
                // DataHandler may move the grid to another page; the returned index counts rows
                // within that page, not across the whole list.
                double rowIndex = await DataHandler();
                await Grid.SelectRow(rowIndex);
            }
        }
        public async void RowDataBoundHandler(BeforeDataBoundArgs<Firmaberuf> args)
        {
        }
        /// <summary>
        /// Value carries the id of the saved row from the handlers into DataHandler; foundrow and
        /// ContinuePaging hold DataHandler's search state.
        /// </summary>
        public int Value = 0;
        public bool ContinuePaging = true;
        public int foundrow = 0;
        /// <summary>
        /// Searches page by page for the row whose ID equals Value and leaves the grid on the page
        /// where it was found.
        /// </summary>
        public async Task<double> DataHandler()
        {
            // Example: 25 records at page size 12 give 25 / 12 + 1 = 3 pages.
            int PageCount = GridData.Count / (this.Grid.PageSettings.PageSize) + 1;
            ContinuePaging = true;
            int i;
            this.Grid.Refresh();
            await this.Grid.GoToPage(1);
            for (i = 1; i <= PageCount; i++)
            {
                List<Firmaberuf> CurrentViewData = await this.Grid.GetCurrentViewRecords();
                // Scans at most one page of rows; the count check guards the last page, which may
                // hold fewer rows than the page size.
                for (int x = 0; x < this.Grid.PageSettings.PageSize; x++)
                {
                    if (x < CurrentViewData.Count)
                    {
                        if (CurrentViewData[x].ID == Value)
                        {
                            foundrow = x;
                            ContinuePaging = false;
                            break;
                        }
                    }
                }
                if (ContinuePaging)
                {
                    if (i >= PageCount)
                    {
                        break;
                    }
                    await this.Grid.GoToPage(i + 1);
                }
                else
                {
                    // Example: with page size 12 and the row at position 3 of page 2, the grid
                    // stays on page 2 and 3 is returned.
                    return foundrow;
                }
            }
            //wenn nicht gefunden wird dann setze auf die erste Row
            await this.Grid.GoToPage(1);

            // If no row matches, the grid goes back to page 1 and the first row's index, 0, is
            // returned.
            return 0;

        }


        public bool InitialRender { get; set; }

        /// <summary>
        /// Flat shape for the Berufe list box and the foreign-key column; "id" and "bezeichnung"
        /// are the field names used there.
        /// </summary>
        public class Beruf
        {
            public int id { get; set; }
            public string bezeichnung { get; set; }
        }
        /// <summary>
        /// One seat-count choice; id is the bound value and text is what the drop-down shows.
        /// </summary>
        public class Plaetze
        {
            public int id { get; set; }
            public string text { get; set; }
        }
        /// <summary>
        /// Flat shape for the Zeiten list box and column, using the same field names as Beruf.
        /// </summary>
        public class Zeit
        {
            public int id { get; set; }
            public string bezeichnung { get; set; }

        }

    }

}
