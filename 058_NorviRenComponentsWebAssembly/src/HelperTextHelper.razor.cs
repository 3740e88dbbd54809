/*
 * Renders the supplied component's helper text as a span, and renders nothing when no component is
 * given, it is a grid cell, or its helper text is null or empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace NorviRen.Components.WebAssembly;

public class HelperTextHelper : ComponentBase
{
    [Parameter] public MDCompBase? MDCompBase { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if ((MDCompBase != null) && (!MDCompBase.IsGridCell))
            if (MDCompBase != null && MDCompBase.DataHolder != null && !String.IsNullOrEmpty(MDCompBase.DataHolder.HelperText))
            {

                var MDCompBase1 = MDCompBase;
                // Sequence numbers are constants because at most one span is ever emitted.
                __builder.OpenElement(0, "span");
                __builder.AddAttribute(1, "class", "tk-input-field__helper");
                __builder.AddContent(2, (MDCompBase1?.DataHolder?.HelperText));
                __builder.CloseElement();
            }
    }
}
