// Stand-in for Syncfusion.Blazor.Grids (not served here): the grid's settings, columns, events and argument
// types, only what this project's pages use. Each part registers with the SfGrid around it.
using System.Collections;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;

namespace Syncfusion.Blazor.Grids;

public enum Action { Save = 1, Delete, Refresh }
public enum EditMode { Normal, Dialog }
public enum ColumnType { CheckBox = 1, Date }
public enum SelectionType { Single, Multiple }
public enum FilterType { Excel }

public class ActionEventArgs<T>
{
    public Action RequestType { get; set; }
    /// <summary>"Add" or "Edit" for a save, "Delete" for a delete.</summary>
    public string Action { get; set; }
    public T Data { get; set; }
}

public class BeforeDataBoundArgs<T>
{
    public IEnumerable<T> Result { get; set; }
}

public class RowSelectEventArgs<T>
{
    public T Data { get; set; }
    public int RowIndex { get; set; }
}

/// <summary>A part of the grid (settings, events, column) that hands itself to the grid around it.</summary>
public abstract class GridPart : ComponentBase
{
    [CascadingParameter] internal SfGridBase Grid { get; set; }
    protected override void OnInitialized() => Grid?.Attach(this);
}

public class GridPageSettings : GridPart
{
    [Parameter] public int PageSize { get; set; } = 12;
    /// <summary>How many page numbers the pager shows at a time.</summary>
    [Parameter] public int PageCount { get; set; } = 8;
    /// <summary>true (or a list of sizes) shows a choice of page sizes.</summary>
    [Parameter] public object PageSizes { get; set; }
    /// <summary>The page shown, from 1.</summary>
    public int CurrentPage { get; internal set; } = 1;
    internal void ChangeSize(int size) => PageSize = size;
}

public class GridEditSettings : GridPart
{
    [Parameter] public bool AllowAdding { get; set; }
    [Parameter] public bool AllowDeleting { get; set; }
    [Parameter] public bool AllowEditing { get; set; }
    [Parameter] public EditMode Mode { get; set; }
}

public class GridSelectionSettings : GridPart
{
    [Parameter] public SelectionType Type { get; set; }
    /// <summary>A second click on a selected row deselects it.</summary>
    [Parameter] public bool EnableToggle { get; set; }
    /// <summary>Only the checkbox column selects (when the grid has one).</summary>
    [Parameter] public bool CheckboxOnly { get; set; }
    [Parameter] public bool PersistSelection { get; set; }
}

/// <summary>Accepted; the grid's filter row works the same for every Type.</summary>
public class GridFilterSettings : ComponentBase
{
    [Parameter] public FilterType Type { get; set; }
}

/// <summary>Accepted; nothing here drags rows.</summary>
public class GridRowDropSettings : ComponentBase
{
    [Parameter] public string TargetID { get; set; }
}

public class GridEvents<TValue> : GridPart
{
    [Parameter] public EventCallback<ActionEventArgs<TValue>> OnActionBegin { get; set; }
    [Parameter] public EventCallback<ActionEventArgs<TValue>> OnActionComplete { get; set; }
    [Parameter] public EventCallback<BeforeDataBoundArgs<TValue>> OnDataBound { get; set; }
    [Parameter] public EventCallback<RowSelectEventArgs<TValue>> RowSelected { get; set; }
    [Parameter] public EventCallback<ClickEventArgs> OnToolbarClick { get; set; }
}

public class GridColumns : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder) =>
        builder.AddContent(0, ChildContent);
}

public class GridColumn : GridPart, IDisposable
{
    [Parameter] public string Field { get; set; }
    [Parameter] public string HeaderText { get; set; }
    [Parameter] public bool IsPrimaryKey { get; set; }
    [Parameter] public bool IsIdentity { get; set; }
    [Parameter] public bool AllowAdding { get; set; } = true;
    [Parameter] public bool AllowEditing { get; set; } = true;
    [Parameter] public bool AllowFiltering { get; set; } = true;
    [Parameter] public bool AllowSorting { get; set; } = true;
    [Parameter] public string Width { get; set; }
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public bool DisplayAsCheckBox { get; set; }
    [Parameter] public string Format { get; set; }
    [Parameter] public ColumnType Type { get; set; }
    /// <summary>The value a new row gets in this column when "Add" opens the form.</summary>
    [Parameter] public object DefaultValue { get; set; }
    /// <summary>Rendered, so that a GridForeignColumn inside registers too.</summary>
    [Parameter] public RenderFragment ChildContent { get; set; }

    internal virtual bool IsForeign => false;
    internal virtual IEnumerable ForeignItems => null;
    internal virtual string ForeignKey => null;
    internal virtual string ForeignText => null;

    private (string, string, bool, object) shown;

    protected override void OnParametersSet()
    {
        // The grid reads these when it renders: tell it when the page changes one of them later.
        var now = (Field, HeaderText, Visible, (object)ForeignItems);
        if (shown != default && shown != now) Grid?.Changed();
        shown = now;
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder) =>
        builder.AddContent(0, ChildContent);

    public void Dispose() => Grid?.Detach(this);
}

/// <summary>A column that shows ForeignKeyValue of the ForeignDataSource item whose ForeignKeyField equals the row's Field.</summary>
public class GridForeignColumn<TValue> : GridColumn
{
    /// <summary>Defaults to Field.</summary>
    [Parameter] public string ForeignKeyField { get; set; }
    [Parameter] public string ForeignKeyValue { get; set; }
    [Parameter] public IEnumerable<TValue> ForeignDataSource { get; set; }

    internal override bool IsForeign => true;
    internal override IEnumerable ForeignItems => ForeignDataSource;
    internal override string ForeignKey => string.IsNullOrEmpty(ForeignKeyField) ? Field : ForeignKeyField;
    internal override string ForeignText => ForeignKeyValue;
}
