// Stand-in for Syncfusion.Blazor.Navigations (not served here): tabs and the toolbar click arguments, only what
// this project's pages use. Tab headers are type="button", so tabs inside a form never submit it.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Navigations;

public class ItemModel
{
    public string Text { get; set; }
}

public class ClickEventArgs
{
    public ItemModel Item { get; set; }
}

/// <summary>One header per TabItem; the first item's content is shown until another header is clicked.</summary>
public class SfTab : ComponentBase, IDisposable
{
    private bool disposed;
    [Parameter] public string ID { get; set; }
    [Parameter] public string Height { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    private readonly List<TabItem> items = new();
    internal TabItem Active { get; private set; }

    internal void Add(TabItem item)
    {
        items.Add(item);
        Active ??= item;
        StateHasChanged();
    }

    internal void Remove(TabItem item)
    {
        items.Remove(item);
        if (Active == item) Active = items.FirstOrDefault();
        if (!disposed) StateHasChanged();
    }

    public void Dispose() => disposed = true;

    internal void HeaderChanged() => StateHasChanged();

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "div");
        b.AddAttribute(1, "class", "e-tab");
        b.AddAttribute(2, "id", ID);
        b.OpenElement(3, "div");
        b.AddAttribute(4, "class", "e-tab-header");
        b.AddAttribute(5, "role", "tablist");
        b.AddAttribute(6, "style", "border-bottom:1px solid #ccc;margin-bottom:.5em");
        foreach (var item in items)
        {
            b.OpenElement(7, "button");
            b.AddAttribute(8, "type", "button");
            b.AddAttribute(9, "role", "tab");
            b.AddAttribute(10, "aria-selected", item == Active ? "true" : "false");
            b.AddAttribute(11, "class", item == Active ? "e-toolbar-item e-active btn btn-link fw-bold" : "e-toolbar-item btn btn-link");
            // Switching tabs raises no event here. Syncfusion's SfTab raises Selecting and
            // Selected when a header is clicked.
            b.AddAttribute(12, "onclick", EventCallback.Factory.Create(this, () => Active = item));
            b.AddContent(13, item.HeaderText);
            b.CloseElement();
        }
        b.CloseElement();
        b.OpenElement(14, "div");
        b.AddAttribute(15, "class", "e-content");
        if (!string.IsNullOrEmpty(Height))
            b.AddAttribute(16, "style", $"min-height:{(int.TryParse(Height, out _) ? Height + "px" : Height)}");
        b.OpenComponent<CascadingValue<SfTab>>(17);
        b.AddAttribute(18, "Value", this);
        b.AddAttribute(19, "IsFixed", true);
        b.AddAttribute(20, "ChildContent", ChildContent);
        b.CloseComponent();
        b.CloseElement();
        b.CloseElement();
    }
}

public class TabItems : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }
    protected override void BuildRenderTree(RenderTreeBuilder b) => b.AddContent(0, ChildContent);
}

/// <summary>ChildContent holds the TabHeader; ContentTemplate is shown while this item is the active one.</summary>
public class TabItem : ComponentBase, IDisposable
{
    [CascadingParameter] internal SfTab Tab { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter] public RenderFragment ContentTemplate { get; set; }

    internal string HeaderText { get; private set; }

    internal void SetHeader(string text)
    {
        if (text == HeaderText) return;
        HeaderText = text;
        Tab?.HeaderChanged();
    }

    protected override void OnInitialized() => Tab?.Add(this);

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenComponent<CascadingValue<TabItem>>(0);
        b.AddAttribute(1, "Value", this);
        b.AddAttribute(2, "IsFixed", true);
        b.AddAttribute(3, "ChildContent", ChildContent);
        b.CloseComponent();
        if (Tab == null || Tab.Active == this)
        {
            b.OpenElement(4, "div");
            b.AddAttribute(5, "class", "e-item e-active");
            b.AddAttribute(6, "role", "tabpanel");
            b.AddContent(7, ContentTemplate);
            b.CloseElement();
        }
    }

    public void Dispose() => Tab?.Remove(this);
}

/// <summary>Gives its TabItem the header text (pages write the attribute as Text or text).</summary>
public class TabHeader : ComponentBase
{
    [CascadingParameter] internal TabItem Item { get; set; }
    [Parameter] public string Text { get; set; }
    protected override void OnParametersSet() => Item?.SetHeader(Text);
}
