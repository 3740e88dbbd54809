/*
 * Renders a configurable button and forwards its clicks to the injected INorviRenBlazorApp.
 * Attributes read from XElement choose the shape: IsIconButton gives an icon-only button with the
 * label as its tooltip, otherwise a text button flanked by optional leading and trailing icons,
 * and IsSeekerAction adds an extra CSS class. On click, the action name sent is AbstractAction
 * when that attribute has text, else BindInfoColumn, together with the pointer's page position and
 * the Ctrl key state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using NorviRen.SharedInterfaces.WebAssembly;
using MDCompBase = NorviRen.Components.WebAssembly.MDCompBase;

namespace NorviRen.Components.WebAssembly
{
    public class MDCompButtonField : MDCompBase
    {
        /// <summary>
        /// Blazor's dependency injection fills this in before rendering; the null! initializer only
        /// silences the nullable warning.
        /// </summary>
        [Inject()]
        INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!DataHolder.Visibility)
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", AppendOuterCSSGridClass(GetStyleAndThisPlusMaybeInGrid("tk-button") + " ctButton tk-component NoLabel"));
            builder.AddAttribute(2, "style", GetFlexStylingAndThis(" "));

            if (IsIconButton)
            {
                builder.OpenElement(3, "Button");
                // Only the icon-only variant gives the native button the IdForNativeControl id.
                builder.AddAttribute(4, "id", IdForNativeControl);
                builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Click));
                builder.AddAttribute(6, "title", Label);
                // MaybeSeekerAction returns either an empty string or a class name with a leading
                // space, so it can be appended directly to the class list.
                builder.AddAttribute(7, "class", GetStyleAndThis("tk-button__native ripple-effect icon-button") + MaybeSeekerAction());
                builder.AddAttribute(8, "aria-hidden", "false");
                builder.AddAttribute(9, "disabled", !Enabled);

                builder.OpenComponent<IconIfApplicable>(10);
                builder.AddComponentParameter(11, "MDCompBase", this);
                builder.AddComponentParameter(12, "InFront", true);
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(13, "Button");
                builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Click));
                builder.AddAttribute(15, "title", Label);
                // The text variant can take the dense class from AddExtraWhenInGrid in addition to
                // the optional seeker class.
                builder.AddAttribute(16, "class", GetStyleAndThis("tk-button__native ripple-effect") + AddExtraWhenInGrid("dense") + MaybeSeekerAction());
                builder.AddAttribute(17, "aria-hidden", "false");
                builder.AddAttribute(18, "disabled", !Enabled);

                builder.OpenComponent<IconIfApplicable>(19);
                builder.AddComponentParameter(20, "MDCompBase", this);
                builder.AddComponentParameter(21, "InFront", true);
                builder.CloseComponent();
                builder.AddMarkupContent(22, "\r\n        ");

                builder.OpenElement(23, "span");
                builder.AddAttribute(24, "class", "tk-button__text");
                builder.AddContent(25, Label);
                builder.CloseElement();
                builder.AddMarkupContent(26, "\r\n        ");

                // The second IconIfApplicable, with InFront false, covers an icon placed after the
                // text; whether any icon appears is decided inside that component.
                builder.OpenComponent<IconIfApplicable>(27);
                builder.AddComponentParameter(28, "MDCompBase", this);
                builder.AddComponentParameter(29, "InFront", false);
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private void Click(MouseEventArgs e)
        {
            // Without a DataHolder there is no owner to pass along, so the click is dropped.
            if (DataHolder != null)
            {
                // An empty or missing AbstractAction falls back to the bound column name; for
                // example AbstractAction="Save" sends Save, while no attribute sends
                // BindInfoColumn.
                if (string.IsNullOrEmpty(this.AbstractAction))
                    NorviRenBlazorApp.ExecuteButtonClick(DataHolder.Owner, this.BindInfoColumn, x: e.PageX, y: e.PageY, ctrlKey: e.CtrlKey);
                else
                    NorviRenBlazorApp.ExecuteButtonClick(DataHolder.Owner, this.AbstractAction, x: e.PageX, y: e.PageY, ctrlKey: e.CtrlKey);
            }
        }

        private string AbstractAction
        {
            get
            {
                // A missing attribute and an empty value both come back as an empty string, so
                // callers never receive null.
                var tmp = XElement.Attribute("AbstractAction")?.Value;
                if (string.IsNullOrEmpty(tmp))
                    return "";
                return tmp;
            }
        }

        private bool IsIconButton
        {
            get
            {
                // The value is lowercased before comparing, so True or TRUE also count; a missing
                // attribute yields null and falls through to false.
                if (XElement.Attribute("IsIconButton")?.Value.ToLower() == "true")
                    return true;
                return false;
            }
        }

        private string MaybeSeekerAction()
        {
            // Same case-insensitive check as IsIconButton, so anything other than a form of "true"
            // adds no class.
            if (XElement.Attribute("IsSeekerAction")?.Value.ToLower() == "true")
                return " seekeraction";
            return "";
        }
    }
}
