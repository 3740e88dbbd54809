/*
 * Supplies name prefixes for new web components: "eds" for an EcoDataSource and an empty prefix
 * otherwise.
 */
using System.ComponentModel;
using Eco.Handles.Design;
using Eco.Web.UI.WebControls;

namespace Eco.Web.Design {
   public sealed class WebControlNameManipulator : NameManipulator {
      protected override string GetPrefix(IComponent component) {
         if (component is EcoDataSource) return "eds";
         return string.Empty;
      }
   }
}
