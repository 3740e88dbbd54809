using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace NorviRen.Components.WebAssembly;

/// <summary>
/// Shows the label of a field, tied to its native control. Nothing is rendered for an empty label,
/// nor in a grid cell (the column header names it) unless ShowLabelInGridCell is set.
/// </summary>
public class LabelHelper : ComponentBase
{
    [Parameter] public MDCompBase? MDCompBase { get; set; }
    [Parameter] public string? The__LabelClass { get; set; }
    [Parameter] public bool ShowLabelInGridCell { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (MDCompBase == null || (MDCompBase.IsGridCell && !ShowLabelInGridCell))
            return;
        var label = MDCompBase.Label;
        if (string.IsNullOrEmpty(label))
            return;
        __builder.OpenElement(0, "label");
        __builder.AddAttribute(1, "class", The__LabelClass ?? "tk-input-field__label");
        __builder.AddAttribute(2, "for", MDCompBase.IdForNativeControl);
        __builder.AddContent(3, label);
        __builder.CloseElement();
    }
}
