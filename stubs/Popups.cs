// Stand-in for Syncfusion.Blazor.Popups (not served here): SfDialog and its parts, only what this project's pages
// use. The dialog shows while Visible, over a dark overlay when IsModal; its buttons are type="button".
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Popups;

public class SfDialog : ComponentBase
{
    [Parameter] public string Width { get; set; }
    [Parameter] public bool IsModal { get; set; }
    [Parameter] public bool Visible { get; set; }
    [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    internal DialogEvents Events { get; set; }

    private Task OverlayClick(MouseEventArgs e) => Events?.OnOverlayClick.InvokeAsync(e) ?? Task.CompletedTask;

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        // Visible is only read, never changed, and VisibleChanged is never raised. Syncfusion's
        // SfDialog closes on the Escape key by default (CloseOnEscape) and reports that through
        // VisibleChanged.
        if (!Visible) return;
        if (IsModal)
        {
            b.OpenElement(0, "div");
            b.AddAttribute(1, "class", "e-dlg-overlay");
            b.AddAttribute(2, "style", "position:fixed;inset:0;background:rgba(0,0,0,.4);z-index:1050");
            b.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OverlayClick));
            b.CloseElement();
        }
        b.OpenElement(4, "div");
        b.AddAttribute(5, "class", "e-dialog");
        b.AddAttribute(6, "role", "dialog");
        b.AddAttribute(7, "style", $"position:fixed;top:15%;left:50%;transform:translateX(-50%);z-index:1051;width:{Width ?? "auto"};"
            + "min-width:200px;background:#fff;border:1px solid #888;border-radius:4px;padding:1em");
        b.OpenComponent<CascadingValue<SfDialog>>(8);
        b.AddAttribute(9, "Value", this);
        b.AddAttribute(10, "IsFixed", true);
        b.AddAttribute(11, "ChildContent", ChildContent);
        b.CloseComponent();
        b.CloseElement();
    }
}

public class DialogTemplates : ComponentBase
{
    [Parameter] public RenderFragment Header { get; set; }
    [Parameter] public RenderFragment Content { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "div");
        b.AddAttribute(1, "class", "e-dlg-header");
        b.AddAttribute(2, "style", "font-weight:bold;margin-bottom:.5em");
        b.AddContent(3, Header);
        b.CloseElement();
        b.OpenElement(4, "div");
        b.AddAttribute(5, "class", "e-dlg-content");
        b.AddContent(6, Content);
        b.CloseElement();
    }
}

public class DialogButtons : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "div");
        b.AddAttribute(1, "class", "e-footer-content");
        b.AddAttribute(2, "style", "text-align:right;margin-top:.8em");
        b.AddContent(3, ChildContent);
        b.CloseElement();
    }
}

public class DialogButton : ComponentBase
{
    [Parameter] public string Content { get; set; }
    [Parameter] public bool IsPrimary { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "button");
        b.AddAttribute(1, "type", "button");
        b.AddAttribute(2, "class", IsPrimary ? "e-btn e-primary btn btn-primary" : "e-btn btn btn-secondary");
        b.AddAttribute(3, "style", "margin-left:.4em");
        b.AddAttribute(4, "onclick", OnClick);
        b.AddContent(5, Content);
        b.CloseElement();
    }
}

/// <summary>OnOverlayClick: a click on the modal overlay.</summary>
public class DialogEvents : ComponentBase
{
    [CascadingParameter] internal SfDialog Dialog { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnOverlayClick { get; set; }

    protected override void OnParametersSet()
    {
        if (Dialog != null) Dialog.Events = this;
    }
}
