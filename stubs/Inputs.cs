// Stand-in for Syncfusion.Blazor.Inputs (not served here): SfTextBox, only what this project's pages use.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Inputs;

/// <summary>A text box, or a text area when Multiline; ValueChanged is raised when the text is changed.</summary>
public class SfTextBox : ComponentBase
{
    [Parameter] public bool Multiline { get; set; }
    [Parameter] public string Placeholder { get; set; }
    [Parameter] public string Value { get; set; }
    [Parameter] public EventCallback<string> ValueChanged { get; set; }
    [Parameter] public Expression<Func<string>> ValueExpression { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, Multiline ? "textarea" : "input");
        if (!Multiline) b.AddAttribute(1, "type", "text");
        b.AddAttribute(2, "class", "e-input form-control");
        b.AddAttribute(3, "placeholder", Placeholder);
        b.AddAttribute(4, "value", Value);
        b.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => ValueChanged.InvokeAsync(e.Value?.ToString())));
        b.CloseElement();
    }
}
