/*
 * Draws a popup panel at the absolute pixel position XPos/YPos, built from the "inplacepopup"
 * element in the owning component's XML definition. Nothing is drawn unless MDCompBase, its
 * XElement and the cascaded ViewClient are all set, and that element exists and has child
 * elements.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web; //MouseEventArgs
using NorviRen.SharedInterfaces.WebAssembly; 
using System.Xml.Linq;


namespace NorviRen.Components.WebAssembly
{
        public class MDCompButtonInplacePopupActualPopup : ComponentBase
        {

        [Parameter]
        public MDCompBase MDCompBase { get; set; }


        [CascadingParameter(Name = "ViewClient")]
        public IViewClient ViewClient { get; set; }

        [Parameter]
        public double XPos { get; set; }
        [Parameter]
        public double YPos { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            base.BuildRenderTree(builder);
            int seq = 1;
            if (this.MDCompBase != null)
                if (MDCompBase.XElement != null)
                    if(ViewClient!=null)
                {
                XElement popupDef = MDCompBase.XElement.Element("inplacepopup");
                if (popupDef != null && popupDef.HasElements)
                {
                    builder.OpenElement(seq++, "div");
                    // For example, XPos 120 and YPos 40 produce "top:40px; left:120px", placed
                    // relative to the nearest positioned ancestor. The high z-index keeps the
                    // popup above surrounding content.
                    builder.AddAttribute(seq++, "style", $"top:{YPos}px; left:{XPos}px;position:absolute;z-index:1000;");
                    // Only the first child element of the popup definition is rendered, and it is
                    // bound to the owner's view-model object.
                    ViewModelRazorUI.DoOneMetaElement(seq++, popupDef.Elements().First(), builder, MDCompBase.ContextIVMClassObject, null); 
                    builder.CloseElement();
                }
                }
        }
  
        }
}
