/*
 * Renders the supplied component's error text as a validation div, and renders nothing when no
 * component is given, the component is a grid cell, or its error text is null or empty.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace NorviRen.Components.WebAssembly;

public class ErrorHelper : ComponentBase
{
    [Parameter] public MDCompBase? MDCompBase { get; set; }
    
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if ((MDCompBase != null) && (!MDCompBase.IsGridCell))
            if (MDCompBase != null && MDCompBase.DataHolder != null && !String.IsNullOrEmpty(MDCompBase.DataHolder.ErrorText))
            {
                var MDCompBase1 = MDCompBase;
                // Constant sequence numbers are enough because this tree holds at most one
                // element.
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "tk-input-field__validation-state has-error");
                __builder.AddContent(2, (MDCompBase1?.DataHolder?.ErrorText));
                __builder.CloseElement();
            }
    }
}
