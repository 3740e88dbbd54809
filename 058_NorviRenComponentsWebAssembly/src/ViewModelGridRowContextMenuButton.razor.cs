/*
 * Renders a "more" icon button on a grid row, but only when the bound object reports actions.
 * Clicking it asks the app to open a context menu for that object near the pointer. Stopping
 * mousedown propagation keeps the row from also handling the press.
 */
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace NorviRen.Components.WebAssembly;

public class ViewModelGridRowContextMenuButton : ComponentBase
{
    [Parameter] public IVMClassObject? ContextIVMClassObject { get; set; }
	[Inject]
    private INorviRenBlazorApp NorviRenBlazorApp{ get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing renders for a null object, so Click can only fire when the object was non-null
        // at render time.
        if (ContextIVMClassObject != null && ContextIVMClassObject.HasActions)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "gridrowcontentbutton show-actions");
            builder.AddAttribute(2, "style", "cursor: pointer;");
            builder.AddEventStopPropagationAttribute(3, "onmousedown", true);
            builder.OpenElement(4, "button");
            builder.AddAttribute(5, "role", "button");
            builder.AddAttribute(6, "class", "tk-button__native fab flat icon-button ripple-effect context-actions");
            builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Click));
            builder.AddMarkupContent(8, "<span class=\"mi\">more_vert</span>");
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    private void Click(MouseEventArgs e)
    {
        var iiv = ContextIVMClassObject;
        // The menu is placed 100 pixels left of the pointer; a click at PageX 350 opens it at 250,
        // with the same PageY.
        NorviRenBlazorApp.BringUpContextMenu(iiv!, e.PageX - 100, e.PageY, MenuType.None);
    }	
}
