// Stand-in for Syncfusion.Blazor.DropDowns (not served here): SfListBox and SfDropDownList with their settings,
// only what this project's pages use.
using System.Collections;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static Syncfusion.Blazor.StandInFields;

namespace Syncfusion.Blazor.DropDowns;

/// <summary>Multiple (the default when no ListBoxSelectionSettings is given) or Single.</summary>
public enum SelectionMode { Multiple, Single }

/// <summary>What a list's field and selection settings register with.</summary>
internal interface IListHost
{
    void SetFields(string text, string value);
    void SetSelection(SelectionMode mode);
}

/// <summary>Lists the items' Text field; Value holds the chosen items' Value field as text (string[]).</summary>
public class SfListBox<TValue, TItem> : ComponentBase, IListHost
{
    [Parameter] public IEnumerable<TItem> DataSource { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public TValue Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    private string textField = "text", valueField = "value";
    private SelectionMode mode;
    private List<string> chosen = new();
    private object seen;

    void IListHost.SetFields(string text, string value)
    {
        textField = text;
        valueField = value;
        StateHasChanged();
    }

    void IListHost.SetSelection(SelectionMode selectionMode)
    {
        mode = selectionMode;
        StateHasChanged();
    }

    protected override void OnParametersSet()
    {
        if (ReferenceEquals(Value, seen)) return;
        seen = Value;
        chosen = Texts(Value as IEnumerable);
    }

    /// <summary>A click chooses only the clicked item; in Multiple mode Ctrl+click adds or removes it.</summary>
    private async Task Pick(string key, MouseEventArgs e)
    {
        if (mode == SelectionMode.Single || !e.CtrlKey) chosen = new List<string> { key };
        else if (!chosen.Remove(key)) chosen.Add(key);
        var value = (TValue)FromTexts(chosen, typeof(TValue));
        seen = value;
        await ValueChanged.InvokeAsync(value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenComponent<CascadingValue<IListHost>>(0);
        b.AddAttribute(1, "Value", this);
        b.AddAttribute(2, "IsFixed", true);
        b.AddAttribute(3, "ChildContent", ChildContent);
        b.CloseComponent();
        b.OpenElement(4, "ul");
        b.AddAttribute(5, "class", "e-listbox list-group");
        b.AddAttribute(6, "role", "listbox");
        b.AddAttribute(7, "style", $"overflow:auto;cursor:pointer;{(string.IsNullOrEmpty(Height) ? "" : "height:" + Height)}");
        foreach (var item in DataSource ?? Enumerable.Empty<TItem>())
        {
            string key = Text(Get(item, valueField));
            bool on = chosen.Contains(key);
            b.OpenElement(8, "li");
            b.AddAttribute(9, "role", "option");
            b.AddAttribute(10, "data-value", key);
            b.AddAttribute(11, "aria-selected", on ? "true" : "false");
            b.AddAttribute(12, "class", on ? "list-group-item active e-selected" : "list-group-item");
            b.AddAttribute(13, "style", on ? "background:#cfe2ff" : null);
            b.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => Pick(key, e)));
            b.AddContent(18, Text(Get(item, textField)));
            b.CloseElement();
        }
        b.CloseElement();
    }
}

public class ListBoxSelectionSettings : ComponentBase
{
    [CascadingParameter] internal IListHost Host { get; set; }
    [Parameter] public SelectionMode Mode { get; set; }
    /// <summary>
    /// ShowCheckbox is never read, so no checkboxes are drawn in this stub, unlike Syncfusion's
    /// ListBox, which shows a checkbox for each item when ShowCheckbox is true.
    /// </summary>
    [Parameter] public bool ShowCheckbox { get; set; }
    protected override void OnInitialized() => Host?.SetSelection(Mode);
}

public class ListBoxFieldSettings : ComponentBase
{
    [CascadingParameter] internal IListHost Host { get; set; }
    [Parameter] public string Text { get; set; }
    [Parameter] public string Value { get; set; }
    protected override void OnInitialized() => Host?.SetFields(Text, Value);
}

/// <summary>A select of the items' Text; the value is the chosen item's Value field.</summary>
public class SfDropDownList<TValue, TItem> : ComponentBase, IListHost
{
    [Parameter] public string Placeholder { get; set; }
    [Parameter] public IEnumerable<TItem> DataSource { get; set; }
    [Parameter] public TValue Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    private string textField = "text", valueField = "value";

    void IListHost.SetFields(string text, string value)
    {
        textField = text;
        valueField = value;
        StateHasChanged();
    }

    void IListHost.SetSelection(SelectionMode mode) { }

    private Task Change(ChangeEventArgs e) => ValueChanged.InvokeAsync((TValue)ConvertTo(e.Value?.ToString(), typeof(TValue)));

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenComponent<CascadingValue<IListHost>>(0);
        b.AddAttribute(1, "Value", this);
        b.AddAttribute(2, "IsFixed", true);
        b.AddAttribute(3, "ChildContent", ChildContent);
        b.CloseComponent();
        string current = Text(Value);
        // Renders a native select, whereas Syncfusion's DropDownList renders an input with a popup
        // list. Placeholder here shows only as the title and as a blank first option while the
        // value is empty, not as an input placeholder.
        b.OpenElement(4, "select");
        b.AddAttribute(5, "class", "e-dropdownlist form-control");
        b.AddAttribute(6, "title", Placeholder);
        b.AddAttribute(7, "value", current);
        b.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, Change));
        if (current.Length == 0)
        {
            b.OpenElement(9, "option");
            b.AddAttribute(10, "value", "");
            b.AddContent(11, Placeholder);
            b.CloseElement();
        }
        foreach (var item in DataSource ?? Enumerable.Empty<TItem>())
        {
            b.OpenElement(12, "option");
            b.AddAttribute(13, "value", Text(Get(item, valueField)));
            b.AddContent(14, Text(Get(item, textField)));
            b.CloseElement();
        }
        b.CloseElement();
    }
}

public class DropDownListFieldSettings : ComponentBase
{
    [CascadingParameter] internal IListHost Host { get; set; }
    [Parameter] public string Value { get; set; }
    [Parameter] public string Text { get; set; }
    protected override void OnInitialized() => Host?.SetFields(Text, Value);
}
