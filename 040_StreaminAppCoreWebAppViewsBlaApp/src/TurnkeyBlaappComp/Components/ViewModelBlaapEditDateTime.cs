/*
 * Renders a date-time column as a datetime-local input. DateTime values are formatted in invariant
 * culture, and the edited string is parsed back.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace TurnkeyBlaappComp.Components
{
    /// <summary>A date and time column as a date-time box.</summary>
    public class ViewModelBlaapEditDateTime : ViewModelBlaapEditorBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "datetime-local");
            builder.AddAttribute(2, "name", VMCol.RuntimeName);
            // The yyyy-MM-ddTHH:mm form is the one datetime-local inputs take, so seconds are
            // dropped from the shown value. A value that is not a DateTime falls back to
            // ValueText.
            builder.AddAttribute(3, "value", Value is DateTime ? ((DateTime)Value).ToString("yyyy-MM-ddTHH:mm", System.Globalization.CultureInfo.InvariantCulture) : ValueText);
            builder.AddAttribute(4, "readonly", VMCol.ExpressionResultIsImmutable);
            // When DateTime.Parse cannot read the string, the handler throws before the
            // assignment, so nothing is written.
            builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Value = DateTime.Parse((string)e.Value, System.Globalization.CultureInfo.InvariantCulture)));
            builder.CloseElement();
        }
    }
}
