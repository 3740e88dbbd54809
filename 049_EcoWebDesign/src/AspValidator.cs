/*
 * Checks ECO web components on a form and writes warnings and hints into a shared report.
 * ValidateComponent dispatches by component type: space managers and data sources get reference
 * checks, and anything exposing an editable expression goes to EcoValidationHelper. Data sources
 * also send each of their columns through the helper, with a fresh argument set that keeps the
 * same report.
 */
using Eco.Handles;
using Eco.Handles.Design;
using Eco.Web.UI.WebControls;

namespace Eco.Web.Design {
   public class AspValidator : IFormValidator {
      public void ValidateComponent(FormValidatorArgs args) {
         if (args.Component is EcoSpaceManager) ValidateEcoSpaceManager(args);
         if (args.Component is EcoDataSource) ValidateDataSource(args);
         // validate all Eco Widgets
         if (args.Component is IHasEditableExpression) {
            EcoValidationHelper.ValidateEcoComponent(args);
         }
         // It could happen that a control has more than one editable expression (secondary). The other ECO UI controls have their
         // primary expression in the base interface <IHasEditableExpression> the secondary must be implemented in a more specialised
         // interface IHasSecondEditableExpression.
         if (args.Component is IHasSecondEditableExpression) {
            EcoValidationHelper.ValidateEcoComponent(args);
         }
      }

      private static void ValidateEcoSpaceManager(FormValidatorArgs args) {
         EcoSpaceManager manager = args.Component as EcoSpaceManager;
         if (manager == null) return;
         // A name that is set but does not resolve to a type is a warning, while an empty name is
         // only a hint, so the two checks never both fire.
         if (manager.EcoSpaceTypeName.Length > 0 && manager.EcoSpaceType == null)
            args.Report.AddWarning(manager, WebStringRes.EcoSpaceTypeNameCouldNotBeResolved(manager.EcoSpaceTypeName));
         if (manager.EcoSpaceTypeName.Length == 0)
            args.Report.AddHint(manager, WebStringRes.EcoSpaceTypeNameMissing);
      }

      private static void ValidateDataSource(FormValidatorArgs args) {
         EcoDataSource dataSource = args.Component as EcoDataSource;
         if (dataSource == null)
            return;
         if (dataSource.EcoSpaceManagerID.Length > 0 && dataSource.EcoSpaceManager == null)
            args.Report.AddWarning(dataSource, WebStringRes.EcoSpaceManagerIDCouldNotBeResolved(dataSource.EcoSpaceManagerID));
         if (dataSource.EcoSpaceManagerID.Length == 0)
            args.Report.AddHint(dataSource, WebStringRes.EcoSpaceManagerIDMissing);
         // Each column gets its own FormValidatorArgs so the helper sees the column as the
         // component, while root context, component list and report carry over.
         for (int i = 0; i < dataSource.Columns.Count; i++) {
            FormValidatorArgs cargs = new FormValidatorArgs(args.RootContext, dataSource.Columns[i], args.Components, args.Report);
            EcoValidationHelper.ValidateEcoComponent(cargs);
         }
      }
   }
}
