/*
 * Renders a read-only value in one of several forms, chosen by tagged values and flags checked in
 * a fixed order: a link, a blob download link, an image, raw HTML or SVG markup, an action link,
 * or a plain paragraph. The first matching case wins, so a value tagged both DataIsLink and
 * DataIsImageUrl renders as a link. Only the image and the action link are clickable, and both
 * call ExecuteTheActionWeRender.
 */
using Microsoft.AspNetCore.Components.Web;

namespace NorviRen.Components.WebAssembly;

/// <summary>
/// Static text, link, download link, image or markup using flex between label and value 
/// </summary>
public class MDCompTypography : MDCompBase
{
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		#pragma warning disable CS8793 // Condition evaluates to true because of a previous condition.

		if (DataHolder.Visibility)
		{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", this.AppendOuterCSSGridClass(this.GetStyleAndThisPlusMaybeInGrid("tk-static-text") + " tk-component"));
		__builder.AddAttribute(2, "style", this.GetFlexStylingAndThis(""));
		// In the link form the label itself is the link text, and ShowLabelInGridCell is forced to
		// true; the value is used only as the href.
		if (TaggedValuePresent("DataIsLink"))
		{
		__builder.OpenElement(3, "a");
		__builder.AddAttribute(4, "href", DataHolder.ValueAsString);
		__builder.AddAttribute(5, "class", this.GetStyleAndThis("tk-static-text"));
		__builder.OpenComponent<LabelHelper>(6);
		__builder.AddComponentParameter(7, "ShowLabelInGridCell", true);
		__builder.AddComponentParameter(8, "The__LabelClass", "tk-static-text__label");
		__builder.AddComponentParameter(9, "MDCompBase", this);
		__builder.CloseComponent();
		__builder.CloseElement();
		}
		else
		if (TaggedValuePresent("BlobDownloadLink"))
		{
		__builder.OpenElement(10, "div");
		__builder.AddAttribute(11, "class", "tk-file-download__content ripple-effect");
		__builder.OpenElement(12, "a");
		// The link target is the holder's separate ValueAsBlobDownloadLink rather than the string
		// value.
		__builder.AddAttribute(13, "href", DataHolder.ValueAsBlobDownloadLink);
		__builder.AddAttribute(14, "class", this.GetStyleAndThis("tk-file-download__native"));
		__builder.OpenComponent<LabelHelper>(15);
		__builder.AddComponentParameter(16, "The__LabelClass", "tk-static-text__label");
		__builder.AddComponentParameter(17, "MDCompBase", this);
		__builder.CloseComponent();
		__builder.CloseElement();
		__builder.CloseElement();
		}
		else
		{
		// Every remaining case shows the label first and then the value after it.
		__builder.OpenComponent<LabelHelper>(18);
		__builder.AddComponentParameter(19, "The__LabelClass", "tk-static-text__label");
		__builder.AddComponentParameter(20, "MDCompBase", this);
		__builder.CloseComponent();
		if (TaggedValuePresent("DataIsImageUrl"))
		{
		__builder.OpenElement(21, "img");
		__builder.AddAttribute(22, "src", DataHolder.ValueAsString);
		__builder.AddAttribute(23, "class", this.GetStyleAndThis("tk-static-text"));
		__builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ExecuteTheActionWeRender));
		__builder.CloseElement();
		}
		else
		if ((DataIsHtml || DataIsSVG))
			__builder.AddContent(25, (MarkupString)DataHolder.ValueAsString);
		else
		if (!string.IsNullOrEmpty(RendersAction))
		{
		__builder.OpenElement(26, "a");
		__builder.AddAttribute(27, "href", "#");
		// The href of "#" combined with preventDefault keeps the click from navigating, so only
		// the action runs.
		__builder.AddEventPreventDefaultAttribute(28, "onclick", true);
		__builder.AddAttribute(29, "class", this.GetStyleAndThis("vmRenderedByAction tk-link__native"));
		__builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ExecuteTheActionWeRender));
		__builder.AddAttribute(31, "disabled", !Enabled);
		__builder.OpenElement(32, "div");
		__builder.AddContent(33, ValueAsString);
		__builder.CloseElement();
		__builder.CloseElement();
		}
		else
		{
		__builder.OpenElement(34, "p");
		__builder.AddAttribute(35, "class", this.GetStyleAndThis("tk-static-text__native"));
		__builder.AddContent(36, ValueAsString);
		__builder.CloseElement();
		}
		}
		__builder.CloseElement();
		}

		#pragma warning restore CS8793 // Condition evaluates to true because of a previous condition.
	}
}
