// Stand-in for Syncfusion.Blazor.Buttons (not served here): SfButton, only what this project's pages use.
// A plain <button> without a type, so that inside a form it submits the form (the Company page relies on it).
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Buttons;

public class SfButton : ComponentBase
{
    [Parameter] public bool IsPrimary { get; set; }
    [Parameter] public string CssClass { get; set; }
    /// <summary>Also reached by a caller that sets the attribute "onclick" (parameter names match in any case).</summary>
    [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "button");
        b.AddAttribute(1, "class", $"e-btn btn {(IsPrimary ? "e-primary btn-primary" : "btn-secondary")} {CssClass}".Trim());
        if (OnClick.HasDelegate) b.AddAttribute(2, "onclick", OnClick);
        b.AddContent(3, ChildContent);
        b.CloseElement();
    }
}
