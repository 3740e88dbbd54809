/*
 * Holds process-wide rendering switches, and builds the Razor source text for a view model's
 * generated partial view. The AngularJS check reads a "UseAngularJSComponents" tagged value,
 * either from a view model or from a creator's root tagged values, and passes the global switch as
 * the fallback for that lookup. RenderRazorPartial writes the Razor directives first and then lets
 * a CSS grid UI creator append the view markup into the same builder.
 */
using Eco.ViewModel.Runtime;
using System.Collections.Generic;
using System.Text;
using Eco.UmlRt;
using Eco.ViewModel;

namespace Eco.MVC
{
	public static class RenderSettings
	{
        /// <summary>
        /// Default setting for using CSS grid.
        /// </summary>
		public static bool UseCSSGridByDefault { get; set; }

        public static bool UseAngularJSComponents { get; set; }

        public static bool AdvancedTables { get; set; }

		public static IList<string> TableColumnsExcludeNames { get; set; }

        /// <summary>
        /// This overload reads the tags of the view model itself. The ViewModelRTCreator overload
        /// reads the root tagged values instead. Both go through the same helper, so they answer
        /// the same way for the same tags.
        /// </summary>
        public static bool CheckUseAngularJSComponents(Eco.ViewModel.Runtime.ViewModel viewModel)
        {
            return InternalCheckUseAngularJSComponents(viewModel.TaggedValues);            
        }

        /// <summary>
        /// The two branches differ only in the fallback passed to the tag lookup, which always
        /// equals the current value of the global UseAngularJSComponents switch.
        /// </summary>
        private static bool InternalCheckUseAngularJSComponents(ITaggedValueCollection taggedValues)
        {
            // the tagged value overrides the default setting
            if(RenderSettings.UseAngularJSComponents)
                return taggedValues.ValueForTagBoolean("UseAngularJSComponents", true); 
            else
                return taggedValues.ValueForTagBoolean("UseAngularJSComponents", false);
        }
    

        public static bool CheckUseAngularJSComponents(ViewModelRTCreator rTCreator)
        {
            return InternalCheckUseAngularJSComponents(rTCreator.GetRootTaggedValues().TaggedValues);
        }
    }

    internal static class MvcRazorPartialViewShared
    {
        /// <summary>
        /// The result is Razor source, not HTML. The directives come before any markup, so the
        /// generated view is typed to VMClass and renders with no layout page.
        /// </summary>
        internal static string RenderRazorPartial(Eco.ViewModel.Runtime.ViewModel viewModel)
        {
            StringBuilder sb = new StringBuilder(2048);

            sb.AppendLine("@using Eco.ViewModel.Runtime");
            sb.AppendLine("@using Eco.MVC");
            sb.AppendLine("@using StreamingAppGenericAPIAndControllers");
            sb.AppendLine("@model VMClass");
            sb.AppendLine("@{ Layout = null; }");
            RazorControlRenderer controlRenderer = new RazorControlRenderer();
            // The opening "@{ try {" here and the closing catch block below are guarded by the
            // same flag. If only one of them were written, the Razor code block would be
            // unbalanced and the view would not compile.
            if (Eco.Logging.EcoLogSwitches.WebDebugPrint)
            {
                sb.AppendLine("@{");
                sb.AppendLine("            try");
                sb.AppendLine("            {");
            }
            // The creator is given the same StringBuilder, so the markup it writes lands after the
            // directives and before the optional debug catch block.
            Eco.CSSGridLayout.CSSGridViewUICreator tableInterface = new Eco.CSSGridLayout.CSSGridViewUICreator(controlRenderer, sb, null);
            ViewModelRTCreator.CreateDataAndUI(null, tableInterface, viewModel);
            if (Eco.Logging.EcoLogSwitches.WebDebugPrint)
            {
                sb.AppendLine("            }");
                sb.AppendLine("            catch(Exception ex)");
                sb.AppendLine("            {");
                sb.AppendLine("             <td>@ex.Message</td>");
                sb.AppendLine("             <td>@ex.StackTrace</td>");
                sb.AppendLine("            }");

                sb.AppendLine("            }");
            }

            return sb.ToString();
        }
    }
}
