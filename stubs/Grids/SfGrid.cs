// Stand-in for Syncfusion.Blazor.Grids (not served here): SfGrid's behaviour, only what this project's pages use.
// Its markup (toolbar, table of the current page, pager, filter row, edit form) is in SfGrid.razor.
using System.Collections;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;
using static Syncfusion.Blazor.StandInFields;

namespace Syncfusion.Blazor.Grids;

/// <summary>The grid without its row type: what its settings, events and columns register with.</summary>
public abstract class SfGridBase : ComponentBase, IDisposable
{
    private bool disposed;
    internal readonly List<GridColumn> Columns = new();
    internal GridEditSettings EditSettings;
    internal GridSelectionSettings SelectionSettings;
    internal object EventsPart;

    public GridPageSettings PageSettings { get; private set; } = new GridPageSettings();

    internal void Attach(GridPart part)
    {
        switch (part)
        {
            case GridColumn c: if (!Columns.Contains(c)) Columns.Add(c); break;
            case GridPageSettings p: PageSettings = p; break;
            case GridEditSettings e: EditSettings = e; break;
            case GridSelectionSettings s: SelectionSettings = s; break;
            default: EventsPart = part; break;
        }
        StateHasChanged();
    }

    internal void Detach(GridColumn column)
    {
        if (Columns.Remove(column) && !disposed) StateHasChanged();
    }

    internal void Changed() => StateHasChanged();

    public void Dispose() => disposed = true;
}

public partial class SfGrid<TValue> : SfGridBase
{
    [Parameter] public IEnumerable<TValue> DataSource { get; set; }
    [Parameter] public bool AllowPaging { get; set; }
    [Parameter] public bool AllowSorting { get; set; }
    [Parameter] public bool AllowFiltering { get; set; }
    [Parameter] public bool AllowSelection { get; set; } = true;
    [Parameter] public List<string> Toolbar { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public string ID { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    private IEnumerable<TValue> bound;
    private List<TValue> rows = new();
    private List<TValue> selected = new();
    private int page = 1;
    private GridColumn sortColumn;
    private bool sortDescending;
    private readonly Dictionary<GridColumn, string> filters = new();
    private bool editing, adding;
    private TValue editItem, editOriginal;
    private bool dataBoundRaised, refreshing;

    private GridEvents<TValue> Events => EventsPart as GridEvents<TValue>;
    private int Size => Math.Max(1, PageSettings.PageSize);
    private GridColumn KeyColumn => Columns.FirstOrDefault(c => c.IsPrimaryKey && !string.IsNullOrEmpty(c.Field));
    private IEnumerable<GridColumn> Shown => Columns.Where(c => c.Visible);
    private bool Multiple => SelectionSettings?.Type == SelectionType.Multiple;

    protected override void OnParametersSet()
    {
        if (ReferenceEquals(DataSource, bound)) return;
        // A new list from the page: take the rows anew, keeping the selection of rows with the same key.
        bound = DataSource;
        rows = DataSource?.ToList() ?? new List<TValue>();
        var key = KeyColumn;
        // The selection is kept by primary key whether or not PersistSelection is set. Syncfusion
        // keeps selected rows across data changes only when PersistSelection is on.
        selected = key == null ? new List<TValue>()
            : rows.Where(r => selected.Any(s => Equals(Get(s, key.Field), Get(r, key.Field)))).ToList();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Raised once only: the pages' handlers would otherwise reload and render again without end.
        if (dataBoundRaised || Columns.Count == 0 || bound == null) return;
        // Syncfusion raises OnDataBound before every binding of data, including paging, sorting,
        // filtering and refresh. This stub raises it only once, after the first render that has
        // columns and a data source, and passes all rows.
        dataBoundRaised = true;
        if (Events != null) await Events.OnDataBound.InvokeAsync(new BeforeDataBoundArgs<TValue> { Result = rows.ToList() });
    }

    // ---- members the pages call ----

    public Task<List<TValue>> GetCurrentViewRecords() => Task.FromResult(CurrentView(out _));

    public Task GoToPage(double pageNumber)
    {
        page = (int)pageNumber;
        CurrentView(out _); // keeps page within the pages there are
        StateHasChanged();
        return Task.CompletedTask;
    }

    public Task SelectRow(double index) => SelectRow(index, null);

    /// <summary>Selects the row at index on the page shown; with toggle, a selected row is deselected.</summary>
    public Task SelectRow(double index, bool? toggle)
    {
        var view = CurrentView(out _);
        int i = (int)index;
        if (i >= 0 && i < view.Count)
        {
            var row = view[i];
            bool was = selected.Contains(row);
            selected.Clear();
            if (!(was && toggle == true)) selected.Add(row);
            StateHasChanged();
        }
        return Task.CompletedTask;
    }

    public Task<List<TValue>> GetSelectedRecords() => Task.FromResult(selected.ToList());

    /// <summary>Puts data in place of the row whose primary-key column equals key.</summary>
    public Task SetRowData(object key, TValue data)
    {
        var k = KeyColumn;
        int i = k == null ? -1 : rows.FindIndex(r => Equals(Get(r, k.Field), key));
        if (i >= 0)
        {
            Replace(rows[i], data, i);
            StateHasChanged();
        }
        return Task.CompletedTask;
    }

    /// <summary>Renders again, then raises OnActionComplete(Refresh), but not while that event is being handled.</summary>
    public void Refresh()
    {
        StateHasChanged();
        if (!refreshing) _ = RaiseRefresh();
    }

    private async Task RaiseRefresh()
    {
        refreshing = true;
        try
        {
            if (Events != null)
                await Events.OnActionComplete.InvokeAsync(new ActionEventArgs<TValue> { RequestType = Action.Refresh, Action = "Refresh" });
        }
        catch (Exception e) { await DispatchExceptionAsync(e); }
        finally { refreshing = false; }
    }

    // ---- rows shown ----

    private List<TValue> CurrentView(out int total)
    {
        IEnumerable<TValue> q = rows;
        // Each filter keeps rows whose cell text contains the typed text, ignoring case, for every
        // column type. By default, Syncfusion's filter bar matches strings by their start and
        // numbers by equality.
        if (AllowFiltering)
            foreach (var (column, text) in filters.Where(f => !string.IsNullOrEmpty(f.Value)))
                q = q.Where(r => CellText(column, r).Contains(text, StringComparison.CurrentCultureIgnoreCase));
        if (sortColumn != null)
        {
            var c = sortColumn;
            var comparer = Comparer<object>.Create(CompareValues);
            q = sortDescending ? q.OrderByDescending(r => SortKey(c, r), comparer) : q.OrderBy(r => SortKey(c, r), comparer);
        }
        var all = q.ToList();
        total = all.Count;
        if (!AllowPaging) return all;
        page = Math.Clamp(page, 1, PageTotal(total));
        PageSettings.CurrentPage = page;
        return all.Skip((page - 1) * Size).Take(Size).ToList();
    }

    private int PageTotal(int count) => Math.Max(1, (count + Size - 1) / Size);

    private object SortKey(GridColumn c, TValue r) => c.IsForeign ? CellText(c, r) : Get(r, c.Field);

    private static int CompareValues(object a, object b)
    {
        if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
        if (a.GetType() == b.GetType() && a is IComparable c) return c.CompareTo(b);
        return string.Compare(Text(a), Text(b), StringComparison.CurrentCultureIgnoreCase);
    }

    private static string CellText(GridColumn c, object row)
    {
        var value = Get(row, c.Field);
        if (!c.IsForeign) return Text(value, c.Format);
        var item = c.ForeignItems?.Cast<object>().FirstOrDefault(i => Equals(Get(i, c.ForeignKey), value));
        return item == null ? "" : Text(Get(item, c.ForeignText));
    }

    private void Replace(TValue old, TValue now, int index)
    {
        rows[index] = now;
        int s = selected.IndexOf(old);
        if (s >= 0) selected[s] = now;
    }

    // ---- user actions ----

    private async Task RowClick(TValue row)
    {
        bool checkboxOnly = SelectionSettings?.CheckboxOnly == true && Columns.Any(c => c.Type == ColumnType.CheckBox);
        if (AllowSelection && !checkboxOnly) await ClickSelect(row);
    }

    private async Task ClickSelect(TValue row)
    {
        bool was = selected.Contains(row);
        // In Multiple mode each plain click adds or removes its row. In Syncfusion, a plain click
        // selects only that row, and Ctrl or Shift adds to the selection.
        if (Multiple) { if (was) selected.Remove(row); else selected.Add(row); }
        else if (was) { if (SelectionSettings?.EnableToggle == true) selected.Clear(); }
        else { selected.Clear(); selected.Add(row); }
        if (!was && Events != null)
            await Events.RowSelected.InvokeAsync(new RowSelectEventArgs<TValue> { Data = row, RowIndex = CurrentView(out _).IndexOf(row) });
    }

    private void Sort(GridColumn c)
    {
        // Clicking the same header keeps toggling between ascending and descending. Syncfusion's
        // default (AllowUnsort) removes the sort on the third click.
        sortDescending = sortColumn == c && !sortDescending;
        sortColumn = c;
    }

    private bool Allowed(string item) => item switch
    {
        "Add" => EditSettings?.AllowAdding == true,
        "Edit" => EditSettings?.AllowEditing == true,
        "Delete" => EditSettings?.AllowDeleting == true,
        _ => true,
    };

    private async Task ToolbarClick(string item)
    {
        if (!Allowed(item)) return;
        switch (item)
        {
            case "Add":
                editItem = Activator.CreateInstance<TValue>();
                foreach (var c in Columns.Where(c => c.DefaultValue != null && !string.IsNullOrEmpty(c.Field)))
                    Set(editItem, c.Field, c.DefaultValue);
                editOriginal = default;
                adding = editing = true;
                break;
            case "Edit":
                if (selected.Count > 0) BeginEdit(selected[0]);
                break;
            case "Update": await Save(); break;
            case "Cancel": CloseForm(); break;
            case "Delete": await Delete(); break;
            default:
                if (Events != null) await Events.OnToolbarClick.InvokeAsync(new ClickEventArgs { Item = new ItemModel { Text = item } });
                break;
        }
    }

    private void BeginEdit(TValue row)
    {
        editOriginal = row;
        editItem = Copy(row);
        adding = false;
        editing = true;
    }

    private void CloseForm()
    {
        editing = adding = false;
        editItem = editOriginal = default;
    }

    private async Task Save()
    {
        if (!editing) return;
        bool add = adding;
        var original = editOriginal;
        var args = new ActionEventArgs<TValue> { RequestType = Action.Save, Action = add ? "Add" : "Edit", Data = editItem };
        if (Events != null) await Events.OnActionBegin.InvokeAsync(args); // handlers set the new ID here
        int i = add ? -1 : rows.IndexOf(original);
        var key = KeyColumn;
        if (!add && i < 0 && key != null) i = rows.FindIndex(r => Equals(Get(r, key.Field), Get(args.Data, key.Field)));
        // Nothing here can cancel a save or a delete. Syncfusion's ActionEventArgs carries Cancel,
        // which stops the action when an OnActionBegin handler sets it.
        if (i >= 0) Replace(rows[i], args.Data, i);
        else rows.Insert(0, args.Data);
        CloseForm();
        StateHasChanged();
        if (Events != null) await Events.OnActionComplete.InvokeAsync(args);
    }

    private async Task Delete()
    {
        foreach (var row in selected.ToList())
        {
            var args = new ActionEventArgs<TValue> { RequestType = Action.Delete, Action = "Delete", Data = row };
            if (Events != null) await Events.OnActionBegin.InvokeAsync(args);
            rows.Remove(row);
            selected.Remove(row);
            StateHasChanged();
            if (Events != null) await Events.OnActionComplete.InvokeAsync(args);
        }
    }

    private void SetField(GridColumn c, object value)
    {
        try { Set(editItem, c.Field, value); }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException or ArgumentException) { }
    }

    private IEnumerable<int> SizeChoices()
    {
        var sizes = PageSettings.PageSizes is IEnumerable list and not string
            ? list.Cast<object>().Select(o => int.TryParse(Text(o), out int n) ? n : 0).Where(n => n > 0)
            : new[] { 5, 10, 12, 20, 50, 100 };
        return sizes.Append(Size).Distinct().OrderBy(n => n);
    }

    private bool ShowSizes => PageSettings.PageSizes is true || PageSettings.PageSizes is IEnumerable and not string
        || (PageSettings.PageSizes is string s && bool.TryParse(s, out bool b) && b);

    private string HeightStyle => string.IsNullOrEmpty(Height) ? null
        : $"max-height:{(double.TryParse(Height, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? Height + "px" : Height)};overflow:auto";

    // ---- the edit form: one field per visible column ----

    private IEnumerable<GridColumn> FormColumns => Shown.Where(c => !string.IsNullOrEmpty(c.Field) && c.Type != ColumnType.CheckBox);

    /// <summary>"select" for a foreign column, "checkbox" for bool, "number", "date" or "text".</summary>
    private string InputType(GridColumn c)
    {
        if (c.IsForeign) return "select";
        var p = Find(typeof(TValue), c.Field);
        var t = p == null ? typeof(string) : Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
        if (t == typeof(bool)) return "checkbox";
        if (t == typeof(DateTime)) return "date";
        bool number = t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(decimal) || t == typeof(double) || t == typeof(float);
        return number ? "number" : "text";
    }

    private object EditValue(GridColumn c) => Get(editItem, c.Field);

    private string EditText(GridColumn c) =>
        EditValue(c) is DateTime d ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : Text(EditValue(c));

    /// <summary>Not editable: an identity column, a column not to be added or edited, the primary key when editing.</summary>
    private bool Locked(GridColumn c)
    {
        var p = Find(typeof(TValue), c.Field);
        return c.IsIdentity || p == null || !p.CanWrite
            || (adding ? !c.AllowAdding : !c.AllowEditing || c.IsPrimaryKey || c.Field == KeyColumn?.Field);
    }
}
