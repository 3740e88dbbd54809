/*
 * Generates the Razor source for a view model's page as text. Directives type the page as VMClass
 * with no layout, then CSSGridViewUICreator writes the body into the same StringBuilder through
 * RazorControlRenderer while ViewModelRTCreator walks the view model.
 */
using System;
using System.Text;
using Eco.CSSGridLayout;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Eco.Handles;
using Eco.Actions.Runtime;

namespace Eco.MVC
{
    static class MvcRazorPartialViewShared
    {
        internal static string RenderRazorPartial(Eco.ViewModel.Runtime.ViewModel viewModel)
        {
            // 2048 is only the starting capacity; the builder grows with the page.
            StringBuilder tw = new StringBuilder(2048);
            tw.AppendLine("@using Eco.ViewModel.Runtime");
            tw.AppendLine("@using Eco.MVC");
            tw.AppendLine("@using StreamingAppGenericAPIAndControllers");
            tw.AppendLine("@model VMClass");
            tw.AppendLine("@{ Layout = null; }");
            // the columns of the root class read their values from "row", as those of a listed class do
            tw.AppendLine("@functions { VMClass row { get { return Model; } } }");


            RazorControlRenderer renderer = new RazorControlRenderer();

            // With WebDebugPrint set, the body is wrapped in a Razor try block whose catch,
            // appended after rendering under the same switch, prints the exception message and
            // stack trace as table cells.
            if (Logging.EcoLogSwitches.WebDebugPrint)
            {
                tw.AppendLine("@{");
                tw.AppendLine("            try");
                tw.AppendLine("            {");
            }

            CSSGridViewUICreator creator = new CSSGridViewUICreator(renderer, tw, null);
            ViewModelRTCreator.CreateDataAndUI(null, creator, viewModel);

            if (Logging.EcoLogSwitches.WebDebugPrint)
            {
                tw.AppendLine("            }");
                tw.AppendLine("            catch(Exception ex)");
                tw.AppendLine("            {");
                tw.AppendLine("             <td>@ex.Message</td>");
                tw.AppendLine("             <td>@ex.StackTrace</td>");
                tw.AppendLine("            }");
                tw.AppendLine("            }");
            }
            return tw.ToString();
        }
    }
}
