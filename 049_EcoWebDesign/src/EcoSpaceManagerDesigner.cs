/*
 * Shows the space manager as a generic placeholder box on the design surface.
 */
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using Eco.Web.UI.WebControls;

namespace Eco.Web.Design {
   public class EcoSpaceManagerDesigner : ControlDesigner {
      public override string GetDesignTimeHtml() {
         return CreatePlaceHolderDesignTimeHtml();
      }
   }
}
