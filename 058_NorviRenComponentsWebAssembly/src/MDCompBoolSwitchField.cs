/*
 * Renders a boolean field as a styled switch: a label wrapping a Blazor InputCheckbox bound
 * two-way to DataHolder.ValueAsBool, a clickable track-and-knob area, and the shared label,
 * helper-text and error components. Nothing is rendered while DataHolder.Visibility is false. Two
 * click handlers can reach the value: the label's onclick runs ExecuteTheActionWeRender, and the
 * content div's onclick runs Toggle, which flips ValueAsBool itself only when the field is enabled
 * and no RendersAction is set.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MDCompBase = NorviRen.Components.WebAssembly.MDCompBase;

namespace NorviRen.Components.WebAssembly
{
    public class MDCompBoolSwitchField : MDCompBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning before OpenElement leaves no element in the DOM at all for a hidden field.
            if (!DataHolder.Visibility)
                return;

            builder.OpenElement(0, "div");
            // flex-grow 0 with a content basis keeps the switch from stretching in a flex row,
            // while min-width keeps it at least 50px wide.
            builder.AddAttribute(1, "style", "flex-grow:0;flex-basis:content;min-width:50px;");
            builder.AddAttribute(2, "class", AppendOuterCSSGridClass(GetStyleAndThisPlusMaybeInGrid("tk-switch") + " tk-component ctSwitch tk-switch--no-label"));

            builder.OpenElement(3, "label");
            builder.AddAttribute(4, "class", "tk-switch__inner");
            // The handler sits on the label, so it also receives clicks that bubble up from the
            // checkbox and the content div nested inside it.
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(ExecuteTheActionWeRender)));

            builder.OpenComponent<InputCheckbox>(6);
            builder.AddComponentParameter(7, "class", GetStyleAndThis("tk-switch__native"));
            builder.AddComponentParameter(8, "id", IdForNativeControl);
            // Blazor leaves out a boolean attribute whose value is false, so the input is disabled
            // only when Enabled is false.
            builder.AddComponentParameter(9, "disabled", !Enabled);
            builder.AddComponentParameter(10, "Value", DataHolder.ValueAsBool);
            // ValueChanged writes the new state straight back into DataHolder, and ValueExpression
            // points at the same property because InputBase components require it to identify the
            // bound field.
            builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => DataHolder.ValueAsBool = value));
            builder.AddComponentParameter(12, "ValueExpression", (Expression<Func<bool>>)(() => DataHolder.ValueAsBool));
            builder.CloseComponent();
            builder.AddMarkupContent(13, "\r\n      ");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "tk-switch__content");
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Toggle));
            builder.AddMarkupContent(17, "<div class=\"tk-switch__track\"></div>\r\n        ");
            builder.AddMarkupContent(18, "<div class=\"tk-switch__interactive\"><span></span></div>");
            builder.CloseElement();

            // Inside a grid cell the label is left out and only the switch itself is shown.
            if (!IsGridCell)
            {
                builder.OpenComponent<LabelHelper>(19);
                builder.AddComponentParameter(20, "MDCompBase", this);
                builder.AddComponentParameter(21, "The__LabelClass", "tk-switch__label");
                builder.CloseComponent();
            }

            // This closes the label, so helper text and error output follow as its siblings inside
            // the outer div.
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n    ");

            builder.OpenComponent<HelperTextHelper>(23);
            builder.AddComponentParameter(24, "MDCompBase", this);
            builder.CloseComponent();
            builder.AddMarkupContent(25, "\r\n    ");

            builder.OpenComponent<ErrorHelper>(26);
            builder.AddComponentParameter(27, "MDCompBase", this);
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void Toggle()
        {
            // I where getting double toggling here, if we do this we need to stop toggle on the checkbox - we now have a RendersAction
            if (Enabled)
            {
                // A disabled field ignores the click entirely; an enabled one also returns
                // unchanged when RendersAction is set, so ValueAsBool flips here, for example from
                // false to true, only when both checks pass.
                if (RendersAction is not null)
                    return;

                DataHolder.ValueAsBool = !DataHolder.ValueAsBool;
            }
        }
    }
}
