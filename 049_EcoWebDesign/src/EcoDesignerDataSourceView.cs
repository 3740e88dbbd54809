/*
 * Design-time view returned by EcoDataSourceDesigner.GetView. Each capability flag and the sample
 * data are forwarded to the runtime view of the same name on the owner's EcoDataSource, which is
 * looked up again on every access. Schema builds a new field schema from that data source.
 */
using System.Web.UI;
using System.Web.UI.Design;
using System.Collections;
using Eco.Web.UI.WebControls;

namespace Eco.Web.Design {
   internal class EcoDesignerDataSourceView : DesignerDataSourceView {
      private EcoDataSourceDesigner m_Owner;
      private EcoDataSource DataSource {
         get {
            return m_Owner.Component as EcoDataSource;
         }
      }
      private EcoDataSourceView DataSourceView {
         get {
            // The view is fetched through IDataSource with this view's Name, "DefaultView" or the
            // empty string accepted by the designer, and is cast to EcoDataSourceView.
            return (EcoDataSourceView)((IDataSource)DataSource).GetView(Name);
         }
      }

      internal EcoDesignerDataSourceView(EcoDataSourceDesigner owner, string viewName)
         : base(owner, viewName) {
         m_Owner = owner;
      }

      public override bool CanDelete {
         get { return DataSourceView.CanDelete; }
      }

      public override bool CanInsert {
         get { return DataSourceView.CanInsert; }
      }

      public override bool CanPage {
         get { return DataSourceView.CanPage; }
      }

      public override bool CanRetrieveTotalRowCount {
         get { return DataSourceView.CanRetrieveTotalRowCount; }
      }

      public override bool CanSort {
         get { return DataSourceView.CanSort; }
      }

      public override bool CanUpdate {
         get { return DataSourceView.CanUpdate; }
      }

      public override IDataSourceViewSchema Schema {
         get { return new EcoDataSourceDesignerSchema(DataSource); }
      }

      public override IEnumerable GetDesignTimeData(int minimumRows, out bool isSampleData) {
         return DataSourceView.GetDesignTimeData(minimumRows, out isSampleData);
      }
   }
}
