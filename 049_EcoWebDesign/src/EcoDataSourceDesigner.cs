/*
 * Design-time support for EcoDataSource: it exposes a single view named DefaultView, adds a
 * "Create default columns" verb, and refreshes the schema by raising change notifications while
 * data source events are held back.
 */
using System;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using Eco.Web.UI.WebControls;

namespace Eco.Web.Design {
   public class EcoDataSourceDesigner : DataSourceDesigner {
      private DesignerVerb createDefaultColumnsVerb;
      public EcoDataSourceDesigner()
         : base() {
         // The verb is built once so the Verbs getter can recognise it and add it only when it is
         // missing.
         createDefaultColumnsVerb = new DesignerVerb("Create default columns", new EventHandler(CreateDefaultColumns));
      }
      #region DesignerDataSource overrides
      public override DesignerDataSourceView GetView(string viewName) {
         if (viewName == null)
            throw new ArgumentNullException("viewName");
         // An empty name or "DefaultView" in any casing is accepted; "defaultview" passes, while
         // "Orders" throws.
         if (viewName.Length != 0 && !String.Equals(viewName, "DefaultView", StringComparison.OrdinalIgnoreCase))
            throw new ArgumentException(String.Format("There is no view named {0}", viewName), "viewName");
         return new EcoDesignerDataSourceView(this, viewName);
      }
      public override string[] GetViewNames() {
         return new string[] { "DefaultView" };
      }
      #endregion DesignerDataSource overrides
      private void CreateDefaultColumns(object sender, EventArgs args) {
         (Component as EcoDataSource).CreateDefaultColumns();
      }
      public override DesignerVerbCollection Verbs {
         get {
            DesignerVerbCollection verbs = base.Verbs;
            if (!verbs.Contains(createDefaultColumnsVerb))
               verbs.Add(createDefaultColumnsVerb);
            return verbs;
         }
      }
      public override void RefreshSchema(bool preferSilent) {
         try {
            // Events are suspended so both notifications go out as one batch; finally resumes them
            // even if a handler throws.
            this.SuppressDataSourceEvents();
            this.OnDataSourceChanged(EventArgs.Empty);
            this.OnSchemaRefreshed(EventArgs.Empty);
         } finally {
            this.ResumeDataSourceEvents();
         }
      }
   }
}
