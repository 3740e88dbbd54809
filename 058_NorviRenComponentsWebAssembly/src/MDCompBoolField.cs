/*
 * Renders a checkbox bound to the data holder's boolean value, with its label, helper text and
 * error beneath it, and nothing when the holder is not visible.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace NorviRen.Components.WebAssembly;

/// <summary>
/// A checkbox bound to a boolean value, with its label beside it.
/// </summary>
public class MDCompBoolField : MDCompBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!DataHolder.Visibility)
            return;

        builder.OpenElement(0, "div");
        // Without a static or server style, outside a grid and with no enclosing layout div, this
        // yields "tk-checkbox tk-component ctCheckbox".
        builder.AddAttribute(1, "class", AppendOuterCSSGridClass(GetStyleAndThisPlusMaybeInGrid("tk-checkbox") + " tk-component ctCheckbox"));
        builder.AddAttribute(2, "style", GetFlexStylingAndThis(""));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "tk-checkbox__inner");
        builder.OpenComponent<InputCheckbox>(5);
        builder.AddComponentParameter(6, "class", GetStyleAndThis("tk-checkbox__native"));
        builder.AddComponentParameter(7, "id", IdForNativeControl);
        builder.AddComponentParameter(8, "disabled", !Enabled);
        builder.AddComponentParameter(9, "Value", DataHolder.ValueAsBool);
        // A toggle writes straight to the holder; ValueExpression is the bound-field expression
        // InputCheckbox requires.
        builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => DataHolder.ValueAsBool = value));
        builder.AddComponentParameter(11, "ValueExpression", (Expression<Func<bool>>)(() => DataHolder.ValueAsBool));
        builder.CloseComponent();
        // The label is placed after the native input inside the inner wrapper and tied to it
        // through IdForNativeControl.
        builder.OpenComponent<LabelHelper>(12);
        builder.AddComponentParameter(13, "MDCompBase", this);
        builder.AddComponentParameter(14, "The__LabelClass", "tk-checkbox__label");
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<HelperTextHelper>(15);
        builder.AddComponentParameter(16, "MDCompBase", this);
        builder.CloseComponent();
        builder.OpenComponent<ErrorHelper>(17);
        builder.AddComponentParameter(18, "MDCompBase", this);
        builder.CloseComponent();

        builder.CloseElement();
    }
}
