/*
 * Renders a column's value as a checkbox. The checked state is read through the editor base's
 * Value, and a change writes a bool back through the same property.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace TurnkeyBlaappComp.Components
{
    /// <summary>A boolean column as a check box.</summary>
    public class ViewModelBlaapEditBool : ViewModelBlaapEditorBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "checkbox");
            builder.AddAttribute(2, "name", VMCol.RuntimeName);
            // A null or non-bool value shows as unchecked instead of failing the cast.
            builder.AddAttribute(3, "checked", Value is bool && (bool)Value);
            builder.AddAttribute(4, "disabled", VMCol.ExpressionResultIsImmutable);
            // An event value that is not a bool writes false.
            builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Value = e.Value is bool && (bool)e.Value));
            builder.CloseElement();
        }
    }
}
