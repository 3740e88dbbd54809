/*
 * Lets the property-grid collection editor for data source columns create either OCL columns or
 * event-derived columns as new items.
 */
using System;
using System.ComponentModel.Design;
using Eco.Web.UI.WebControls;

namespace Eco.Web.Design {
   public class EcoDataSourceColumnCollectionEditor : CollectionEditor {
      public EcoDataSourceColumnCollectionEditor(Type type)
         : base(type) {}
      protected override Type[] CreateNewItemTypes() {
         return new Type[] { typeof(OclColumn), typeof(EventDerivedColumn) };
      }
   }
}
