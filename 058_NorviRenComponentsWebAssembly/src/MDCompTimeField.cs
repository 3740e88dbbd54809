/*
 * Renders a labelled time picker: Blazor's InputDate with Type set to Time, bound two-way to
 * DataHolder.ValueAsDateTime, followed by helper text and error output. When the component is not
 * Enabled, editing is turned off by passing both disabled and readonly.
 */
using Microsoft.AspNetCore.Components.Forms;

namespace NorviRen.Components.WebAssembly;
	
/// <summary>
/// HTML DateTime with date part removed using flex between label and controll 
/// </summary>
public class MDCompTimeField : MDCompBase
{
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		#pragma warning disable CS8793 // Condition evaluates to true because of a previous condition.

		// With Visibility false the component renders nothing.
		if (DataHolder.Visibility)
		{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", this.AppendOuterCSSGridClass(this.GetStyleAndThisPlusMaybeNoLabel("tk-input-field") + " tk-component"));
		__builder.AddAttribute(2, "style", this.GetFlexStylingAndThis(""));
		__builder.OpenComponent<LabelHelper>(3);
		__builder.AddComponentParameter(4, "MDCompBase", this);
		__builder.CloseComponent();
		__builder.AddMarkupContent(5, "\r\n    ");
		__builder.OpenElement(6, "div");
		__builder.AddAttribute(7, "class", this.GetStyleAndThisPlusMaybeInGrid("tk-input-field__container"));
		// The nullable DateTime type lets an empty or cleared field map to null instead of failing
		// to parse.
		__builder.OpenComponent<InputDate<DateTime?>>(8);
		__builder.AddComponentParameter(9, "id", IdForNativeControl);
		// Time makes the browser show a time-only control, while the bound value is still a
		// DateTime.
		__builder.AddComponentParameter(10, "Type", InputDateType.Time);
		__builder.AddComponentParameter(11, "autocomplete", "off");
		__builder.AddComponentParameter(12, "aria-invalid", "false");
		__builder.AddComponentParameter(13, "disabled", !Enabled);
		__builder.AddComponentParameter(14, "readonly", !Enabled);
		__builder.AddComponentParameter(15, "placeholder", Placeholder);
		__builder.AddComponentParameter(16, "class", this.GetStyleAndThis("tk-input-field__native"));
		__builder.AddComponentParameter(17, "Value", DataHolder.ValueAsDateTime);
		// Each accepted change is written back to DataHolder, and ValueExpression identifies that
		// property for validation messages.
		__builder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, ((Action<DateTime?>)(__value => DataHolder.ValueAsDateTime = __value))));
		__builder.AddComponentParameter(19, "ValueExpression", (System.Linq.Expressions.Expression<Func<DateTime?>>)(() => DataHolder.ValueAsDateTime));
		__builder.CloseComponent();
		__builder.AddMarkupContent(20, "\r\n      ");
		__builder.OpenComponent<HelperTextHelper>(21);
		__builder.AddComponentParameter(22, "MDCompBase", this);
		__builder.CloseComponent();
		__builder.AddMarkupContent(23, "\r\n      ");
		__builder.OpenComponent<ErrorHelper>(24);
		__builder.AddComponentParameter(25, "MDCompBase", this);
		__builder.CloseComponent();
		__builder.CloseElement();
		__builder.CloseElement();
		}

		#pragma warning restore CS8793 // Condition evaluates to true because of a previous condition.
	}
}
