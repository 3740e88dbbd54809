/*
 * Renders a labelled single-line input for DataHolder.ValueAsString using InputText. Instead of
 * ValueChanged, an oninput handler writes every keystroke to DataHolder, so the stored value
 * follows the text as it is typed. The input type comes from the "Texttype" tagged value.
 */
using Microsoft.AspNetCore.Components.Forms;

namespace NorviRen.Components.WebAssembly;

	/// <summary>
	/// HTML input using flex between label and controll. 
	/// </summary>
	public class MDCompTextField : MDCompBase
	{
		protected override void BuildRenderTree(RenderTreeBuilder __builder)
		{
			#pragma warning disable CS8793 // Condition evaluates to true because of a previous condition.
			if (DataHolder.Visibility)
			{
			__builder.OpenElement(0, "div");
			__builder.AddAttribute(1, "class", this.AppendOuterCSSGridClass(this.GetStyleAndThisPlusMaybeNoLabel("tk-component tk-input-field ctInputField tk-input-field--text")) + " ");
			__builder.AddAttribute(2, "aria-hidden", "false");
			__builder.AddAttribute(3, "style", this.GetFlexStylingAndThis(""));
			__builder.OpenComponent<LabelHelper>(4);
			__builder.AddComponentParameter(5, "MDCompBase", this);
			__builder.CloseComponent();
			__builder.AddMarkupContent(6, "\r\n\t\t");
			__builder.OpenElement(7, "div");
			__builder.AddAttribute(8, "class", this.GetStyleAndThisPlusMaybeInGrid("tk-input-field__container"));
			__builder.OpenComponent<InputText>(9);
			__builder.AddComponentParameter(10, "id", IdForNativeControl);
			// The value flows in from DataHolder, but no ValueChanged is passed, so updates arrive
			// only through the oninput attribute.
			__builder.AddComponentParameter(11, "Value", DataHolder.ValueAsString);
			// InputText passes unmatched parameters such as oninput, type and id on to the native
			// input element as attributes. As a result, this handler fires on each input event.
			__builder.AddComponentParameter(12, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, HandleInput));
			// InputBase still requires ValueExpression even though no two-way binding is set up
			// here.
			__builder.AddComponentParameter(13, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => DataHolder.ValueAsString));
			// A Texttype tagged value such as "password" or "email" changes the browser control;
			// "text" is passed as the second argument.
			__builder.AddComponentParameter(14, "type", GetInputType());
			__builder.AddComponentParameter(15, "tk-input-field", "");
			__builder.AddComponentParameter(16, "autocomplete", "off");
			__builder.AddComponentParameter(17, "aria-invalid", "false");
			__builder.AddComponentParameter(18, "disabled", !Enabled);
			__builder.AddComponentParameter(19, "readonly", !Enabled);
			__builder.AddComponentParameter(20, "placeholder", Placeholder);
			__builder.AddComponentParameter(21, "class", this.GetStyleAndThis("tk-input-field__native"));
			__builder.CloseComponent();
			__builder.AddMarkupContent(22, "\r\n\t\t\t");
			__builder.OpenComponent<HelperTextHelper>(23);
			__builder.AddComponentParameter(24, "MDCompBase", this);
			__builder.CloseComponent();
			__builder.AddMarkupContent(25, "\r\n\t\t\t");
			__builder.OpenComponent<ErrorHelper>(26);
			__builder.AddComponentParameter(27, "MDCompBase", this);
			__builder.CloseComponent();
			__builder.CloseElement();
			__builder.CloseElement();
			}

			#pragma warning restore CS8793 // Condition evaluates to true because of a previous condition.
		}

		private string GetInputType()
		{
			return TaggedValue("Texttype", "text");
		}

		private void HandleInput(ChangeEventArgs e)
		{
			// Input is dropped when there is no DataHolder; otherwise the raw text is stored
			// unchanged.
			if (DataHolder != null)
				DataHolder.ValueAsString = e.Value.ToString();
		}
	}
