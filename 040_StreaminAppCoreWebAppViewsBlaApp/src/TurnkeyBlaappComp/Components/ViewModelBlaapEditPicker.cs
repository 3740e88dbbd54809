/*
 * Renders a picker column as a select element that holds a single selected option: the text of the
 * current value.
 */
using Eco.ObjectRepresentation;
using Microsoft.AspNetCore.Components.Rendering;

namespace TurnkeyBlaappComp.Components
{
    /// <summary>A column chosen from a pick list: the chosen object's text.</summary>
    public class ViewModelBlaapEditPicker : ViewModelBlaapEditorBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "select");
            builder.AddAttribute(1, "name", VMCol.RuntimeName);
            builder.OpenElement(2, "option");
            builder.AddAttribute(3, "selected", true);
            // An object value shows its DefaultStringRepresentation. Any other value shows
            // ValueText, which is empty for null.
            builder.AddContent(4, Value is IObjectProvider ? (Value as IObjectProvider).AsIObject().DefaultStringRepresentation : ValueText);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
