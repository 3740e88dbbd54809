/*
 * Fallback view that shows the label followed by three paragraphs: the CompType, the XElement as
 * text, and Value. Unlike the other components it has no Visibility check, so it always renders.
 */
namespace NorviRen.Components.WebAssembly;
	
	/// <summary>
	/// WillBeShown when no control is assigned - Use taggedvalues for the layoutengine to get anything usefull in the WebControl 
	/// </summary>
	public class MDCompUnknown : MDCompBase
	{
		protected override void BuildRenderTree(RenderTreeBuilder __builder)
		{
			#pragma warning disable CS8793 // Condition evaluates to true because of a previous condition.

			__builder.OpenElement(0, "div");
			__builder.AddAttribute(1, "class", this.AppendOuterCSSGridClass(""));
			__builder.AddAttribute(2, "style", this.GetFlexStylingAndThis(""));
			__builder.OpenComponent<LabelHelper>(3);
			__builder.AddComponentParameter(4, "MDCompBase", this);
			__builder.CloseComponent();
			__builder.AddMarkupContent(5, "\r\n  ");
			__builder.OpenElement(6, "p");
			__builder.AddContent(7, CompType);
			__builder.CloseElement();
			__builder.AddMarkupContent(8, "\r\n  ");
			__builder.OpenElement(9, "p");
			// Shows the whole element as returned by ToString, including its attributes and
			// children.
			__builder.AddContent(10, XElement.ToString());
			__builder.CloseElement();
			__builder.AddMarkupContent(11, "\r\n");
			__builder.OpenElement(12, "p");
			__builder.AddContent(13, Value);
			__builder.CloseElement();
			__builder.CloseElement();

			#pragma warning restore CS8793 // Condition evaluates to true because of a previous condition.
		}
	}
