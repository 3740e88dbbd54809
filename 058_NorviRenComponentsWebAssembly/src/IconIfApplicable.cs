using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace NorviRen.Components.WebAssembly;

/// <summary>
/// The icon of a button: the element's IconStart in front of the text, its IconEnd after it.
/// </summary>
public class IconIfApplicable : ComponentBase
{
    [Parameter] public MDCompBase? MDCompBase { get; set; }
    [Parameter] public bool InFront { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        var icon = MDCompBase?.XElement?.Attribute(InFront ? "IconStart" : "IconEnd")?.Value;
        if (string.IsNullOrEmpty(icon))
            return;
        __builder.OpenElement(0, "span");
        __builder.AddAttribute(1, "class", InFront ? "mi tk-button__icon tk-button__icon--start" : "mi tk-button__icon tk-button__icon--end");
        __builder.AddContent(2, icon);
        __builder.CloseElement();
    }
}
