/*
 * Renders a floating point column as a number input that shows ValueText and parses the edited
 * string back as a double.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace TurnkeyBlaappComp.Components
{
    /// <summary>A floating point column as a number box.</summary>
    public class ViewModelBlaapEditDouble : ViewModelBlaapEditorBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "number");
            builder.AddAttribute(2, "name", VMCol.RuntimeName);
            // ValueText formats with invariant culture, so 2.5 shows as "2.5" whatever the UI
            // culture is.
            builder.AddAttribute(3, "value", ValueText);
            builder.AddAttribute(4, "readonly", VMCol.ExpressionResultIsImmutable);
            // Parsing also uses invariant culture. An empty or unreadable string throws in
            // double.Parse, so Value is not assigned.
            builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Value = double.Parse((string)e.Value, System.Globalization.CultureInfo.InvariantCulture)));
            builder.CloseElement();
        }
    }
}
