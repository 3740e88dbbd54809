using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace NorviRen.Components.WebAssembly;

/// <summary>
/// The row-select checkbox of a multiselect grid (bound to vSelected). A click toggles this row
/// only: the mousedown does not reach the grid, which would otherwise select this row alone.
/// </summary>
public class MDCompBoolFieldForRowSelect : MDCompBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tk-checkbox tk-component tk-row-select");
        builder.OpenElement(2, "input");
        builder.AddAttribute(3, "type", "checkbox");
        builder.AddAttribute(4, "class", "tk-checkbox__native");
        builder.AddAttribute(5, "checked", DataHolder.ValueAsBool);
        builder.AddEventStopPropagationAttribute(6, "onmousedown", true);
        builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, Toggle));
        builder.CloseElement();
        builder.CloseElement();
    }

    private void Toggle(ChangeEventArgs e)
    {
        DataHolder.ValueAsBool = !DataHolder.ValueAsBool;
        DataHolder.SignalInvalidateFromUI();
    }
}
