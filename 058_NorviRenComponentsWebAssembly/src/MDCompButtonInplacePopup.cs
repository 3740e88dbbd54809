/*
 * Renders a button that opens a popup at the pointer position instead of running an action
 * directly. Click toggles PopupShowing and stores the page coordinates; while the flag is set, the
 * render adds MDCompButtonInplacePopupActualPopup placed at XPos and YPos, plus a fixed overlay
 * covering the whole viewport. Clicking the overlay calls ClickOutside, which clears the flag, and
 * the next render drops both elements.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using NorviRen.SharedInterfaces.WebAssembly;
using MDCompBase = NorviRen.Components.WebAssembly.MDCompBase;

namespace NorviRen.Components.WebAssembly
{
    public class MDCompButtonInplacePopup : MDCompBase
    {
        [Inject]
        INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null!;

        /// <summary>
        /// This state lives in the component instance, not in DataHolder, so a newly created
        /// instance starts with the popup closed.
        /// </summary>
        bool PopupShowing { get; set; }
        /// <summary>
        /// Page coordinates of the last button click, handed to the popup on every render while it
        /// is showing.
        /// </summary>
        double XPos { get; set; }
        double YPos { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!DataHolder.Visibility)
                return;

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", AppendOuterCSSGridClass(GetStyleAndThisPlusMaybeInGrid("tk-button") + " tk-component NoLabel"));
            builder.AddAttribute(2, "style", GetFlexStylingAndThis(""));

            builder.OpenElement(3, "Button");
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Click));
            builder.AddAttribute(5, "title", Label);
            builder.AddAttribute(6, "class", GetStyleAndThis("tk-button__native ripple-effect"));
            builder.AddAttribute(7, "aria-hidden", "false");
            // Unlike the other buttons, this one is disabled from DataHolder.ReadOnly rather than
            // from Enabled.
            builder.AddAttribute(8, "disabled", DataHolder.ReadOnly);

            builder.OpenComponent<IconIfApplicable>(9);
            builder.AddComponentParameter(10, "MDCompBase", this);
            builder.AddComponentParameter(11, "InFront", true);
            builder.CloseComponent();
            builder.AddMarkupContent(12, "\r\n      ");

            builder.OpenElement(13, "span");
            builder.AddAttribute(14, "class", GetStyleAndThis("tk-button__text"));
            builder.AddContent(15, Label);
            builder.CloseElement();
            builder.AddMarkupContent(16, "\r\n      ");

            builder.OpenComponent<IconIfApplicable>(17);
            builder.AddComponentParameter(18, "MDCompBase", this);
            builder.AddComponentParameter(19, "InFront", false);
            builder.CloseComponent();
            builder.CloseElement();

            // The popup and the overlay are both in the render tree only while this flag is true.
            if (PopupShowing)
            {
                builder.OpenComponent<MDCompButtonInplacePopupActualPopup>(20);
                builder.AddComponentParameter(21, "MDCompBase", this);
                builder.AddComponentParameter(22, "XPos", XPos);
                builder.AddComponentParameter(23, "YPos", YPos);
                builder.CloseComponent();
                builder.AddMarkupContent(24, "\r\n      ");

                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickOutside));
                // A fixed position, full viewport size and z-index 999 put the overlay over the
                // page content, so clicks elsewhere on the page reach ClickOutside instead of the
                // controls beneath.
                builder.AddAttribute(27, "style", "height: 100vh;width: 100vw;position:fixed;top: 0; left: 0; z-index: 999; background-color: rgba(0,0,0,0.01);");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private void ClickOutside(MouseEventArgs e)
        {
            // This only closes the popup and leaves the stored position as it is; Blazor
            // re-renders after the handler, which removes the popup and the overlay.
            PopupShowing = false;
        }

        /// <summary>
        /// Clicking again while the popup is open closes it. The position is taken in page
        /// coordinates (PageX and PageY) to match the absolutely positioned popup, and is refreshed
        /// on close too.
        /// </summary>
        private void Click(MouseEventArgs e)
        {
            PopupShowing = !PopupShowing;
            XPos = e.PageX;
            YPos = e.PageY;
        }
    }
}
