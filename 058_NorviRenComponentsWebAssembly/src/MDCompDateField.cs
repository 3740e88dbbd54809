/*
 * Renders a date input bound to the nullable DateTime on DataHolder, placed between the label
 * helper and the helper-text and error helpers that all receive this component. Outer classes and
 * flex styling come from MDCompBase. Nothing is rendered while the holder is not visible.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq.Expressions;

namespace NorviRen.Components.WebAssembly;

public class MDCompDateField : MDCompBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A hidden field produces no markup at all, not even its wrapper.
        if (!DataHolder.Visibility)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", AppendOuterCSSGridClass(GetStyleAndThis("tk-input-field") + " tk-component"));
        builder.AddAttribute(2, "style", GetFlexStylingAndThis(""));

        builder.OpenComponent<LabelHelper>(3);
        builder.AddComponentParameter(4, "MDCompBase", this);
        builder.CloseComponent();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", GetStyleAndThisPlusMaybeInGrid("tk-input-field__container"));

        // Using DateTime? lets a cleared input map to null instead of failing to parse.
        builder.OpenComponent<InputDate<DateTime?>>(7);
        builder.AddComponentParameter(8, "id", IdForNativeControl);
        builder.AddComponentParameter(9, "autocomplete", "off");
        builder.AddComponentParameter(10, "spellcheck", "false");
        // Both disabled and readonly follow Enabled, so a disabled field can neither be edited nor
        // focused as an editable value.
        builder.AddComponentParameter(11, "disabled", !Enabled);
        builder.AddComponentParameter(12, "readonly", !Enabled);
        builder.AddComponentParameter(13, "placeholder", Placeholder);
        builder.AddComponentParameter(14, "class", GetStyleAndThis("tk-input-field__native"));
        builder.AddComponentParameter(15, "Value", DataHolder.ValueAsDateTime);
        // Each change is written straight into DataHolder.ValueAsDateTime, and the next render
        // reads it back as Value.
        builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, new Action<DateTime?>(value => DataHolder.ValueAsDateTime = value)));
        builder.AddComponentParameter(17, "ValueExpression", (Expression<Func<DateTime?>>)(() => DataHolder.ValueAsDateTime));
        builder.CloseComponent();

        builder.OpenComponent<HelperTextHelper>(18);
        builder.AddComponentParameter(19, "MDCompBase", this);
        builder.CloseComponent();

        builder.OpenComponent<ErrorHelper>(20);
        builder.AddComponentParameter(21, "MDCompBase", this);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }
}
