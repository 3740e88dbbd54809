/*
 * Renders an action column as an HTML button labelled with the column's presentation string; a
 * click calls the view model's ExecuteAction with the runtime names of the column's owning class
 * and of the column.
 */
using Eco.ViewModel.Runtime;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace TurnkeyBlaappComp.Components
{
    /// <summary>An action column as a button that runs the action on the current object of its class.</summary>
    public class ViewModelBlaapAction : ComponentBase
    {
        [Parameter]
        public ViewModelColumn ViewModelColumn { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            // Without type "button", a button inside a form would submit that form when clicked.
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create(this, () =>
                ViewModelColumn.ViewModel.ExecuteAction(ViewModelColumn.OwningDisplayClass.RuntimeName, ViewModelColumn.RuntimeName)));
            builder.AddContent(3, ViewModelColumn.PresentationString);
            builder.CloseElement();
        }
    }
}
