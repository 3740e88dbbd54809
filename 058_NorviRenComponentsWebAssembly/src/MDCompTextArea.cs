/*
 * Renders a labelled multi-line text area bound two-way to DataHolder.ValueAsString, followed by
 * helper text and error output. When the data is flagged as HTML or SVG, the value is inserted as
 * markup instead and no editor is shown. The row count comes from a "rows" attribute on XElement.
 */
using Microsoft.AspNetCore.Components.Forms;

namespace NorviRen.Components.WebAssembly;
	
/// <summary>
/// HTML textarea using flex between label and controll.
/// </summary>
public class MDCompTextArea : MDCompBase
{
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		#pragma warning disable CS8793 // Condition evaluates to true because of a previous condition.

		if (DataHolder.Visibility)
		{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", this.AppendOuterCSSGridClass(this.GetStyleAndThisPlusMaybeNoLabel(" tk-component tk-input-field ctInputField tk-input-field--textarea")));
		__builder.AddAttribute(2, "aria-hidden", "false");
		// Unlike the single-line fields, this passes height:100% into the flex styling of the
		// outer div.
		__builder.AddAttribute(3, "style", this.GetFlexStylingAndThis("height:100%;"));
		__builder.OpenComponent<LabelHelper>(4);
		__builder.AddComponentParameter(5, "MDCompBase", this);
		__builder.CloseComponent();
		__builder.AddMarkupContent(6, "\r\n    ");
		__builder.OpenElement(7, "div");
		__builder.AddAttribute(8, "class", this.GetStyleAndThisPlusMaybeInGrid("tk-input-field__container"));
		// MarkupString writes the value without HTML encoding, so any tags in it become real
		// elements.
		if ((DataIsHtml || DataIsSVG))
			__builder.AddContent(9, (MarkupString)DataHolder.ValueAsString);
		else
		{
		__builder.OpenComponent<InputTextArea>(10);
		__builder.AddComponentParameter(11, "id", IdForNativeControl);
		__builder.AddComponentParameter(12, "rows", Rows);
		__builder.AddComponentParameter(13, "autocomplete", "off");
		__builder.AddComponentParameter(14, "aria-invalid", "false");
		__builder.AddComponentParameter(15, "disabled", !Enabled);
		__builder.AddComponentParameter(16, "readonly", !Enabled);
		__builder.AddComponentParameter(17, "placeholder", Placeholder);
		__builder.AddComponentParameter(18, "class", this.GetStyleAndThis("tk-input-field__native"));
		__builder.AddComponentParameter(19, "Value", DataHolder.ValueAsString);
		__builder.AddComponentParameter(20, "ValueChanged", EventCallback.Factory.Create<string>(this, ((Action<string>)(__value => DataHolder.ValueAsString = __value))));
		// InputBase components need ValueExpression to locate the field for validation.
		// ValueChanged writes each committed change straight into DataHolder.
		__builder.AddComponentParameter(21, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => DataHolder.ValueAsString));
		__builder.CloseComponent();
		}
		__builder.OpenComponent<HelperTextHelper>(22);
		__builder.AddComponentParameter(23, "MDCompBase", this);
		__builder.CloseComponent();
		__builder.AddMarkupContent(24, "\r\n      ");
		__builder.OpenComponent<ErrorHelper>(25);
		__builder.AddComponentParameter(26, "MDCompBase", this);
		__builder.CloseComponent();
		__builder.CloseElement();
		__builder.CloseElement();
		}

		#pragma warning restore CS8793 // Condition evaluates to true because of a previous condition.
	}

	public int Rows
	{
		get
		{
			// The result is 1 when there is no XElement, no rows attribute, or a value that is not
			// an integer. For example, rows="5" gives 5 and rows="abc" gives 1.
			var attribute=XElement?.Attribute("rows");
			if (attribute!=null)
				if (int.TryParse(attribute.Value, out int res))
					return res;
			
			return 1;
		} 
	}
}
