/*
 * Renders a text column as a text input that shows ValueText and writes the typed string back to
 * Value on change.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace TurnkeyBlaappComp.Components
{
    /// <summary>A text column as a text box.</summary>
    public class ViewModelBlaapEditBox : ViewModelBlaapEditorBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "text");
            builder.AddAttribute(2, "name", VMCol.RuntimeName);
            // ValueText turns a null value into an empty string, so a missing current object shows
            // an empty box.
            builder.AddAttribute(3, "value", ValueText);
            builder.AddAttribute(4, "readonly", VMCol.ExpressionResultIsImmutable);
            // The string is assigned as is. The base setter ignores it when the column is
            // immutable, has no ModelInfo or has no current object.
            builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Value = (string)e.Value));
            builder.CloseElement();
        }
    }
}
