/*
 * Pages search results through two OCL variables on the view model: vSeekerPage, a zero-based page
 * index, and vSeekerPageCount. Actions prefixed "__SM_" move the page. Button enablement and
 * visibility are derived from the same two variables.
 */
using System;
using Eco.ViewModel;
using Eco.ViewModel.Runtime;

namespace Eco.MVC
{
    public static class SeekMoreHelper
    {
        /// <summary>
        /// BACK decrements the page but never below 0, and FULLBACK jumps to 0. FORWARD increments
        /// it up to count-1; for example, page 2 of 3 stays at 2. FULLFORWARD jumps to count-1.
        /// With a count of 0, both forward actions store -1. An unrecognised "__SM_" action leaves
        /// the page unchanged.
        /// </summary>
        public static void HandleSeekMoreAction(VMClass vmclass, string action)
        {
            var currpage = vmclass.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekerPage").GetValue<int>();
            var pagecount = vmclass.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekerPageCount").GetValue<int>();

            if (action == "__SM_BACK")
                vmclass.ViewModelClass.ViewModel.SetOclVariableValueFromName("vSeekerPage", Math.Max(0, currpage - 1));
            else
            if (action == "__SM_FULLBACK")
                vmclass.ViewModelClass.ViewModel.SetOclVariableValueFromName("vSeekerPage", 0);
            else
            if (action == "__SM_FORWARD")
                vmclass.ViewModelClass.ViewModel.SetOclVariableValueFromName("vSeekerPage",
                    Math.Min(currpage + 1, pagecount - 1));
            else
            if (action == "__SM_FULLFORWARD")
            {
                vmclass.ViewModelClass.ViewModel.SetOclVariableValueFromName("vSeekerPage", pagecount - 1);
            }

            // The search runs after every call, so results reflect the new page.
            vmclass.ViewModelClass.ViewModel.ExecuteSearchAction(true);

        }

        public static bool IsSeekMoreAction(string actionref)
        {
            return actionref.StartsWith("__SM_");
        }

        /// <summary>
        /// Names containing "BACK" are enabled when page &gt; 0, and all others when page &lt;
        /// count-1. On a single page, both kinds are disabled.
        /// </summary>
        public static Boolean IsEnabled(VMClass vmclass, string varname)
        {
            var page = vmclass.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekerPage").GetValue<int>();
            var pagecount = vmclass.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekerPageCount").GetValue<int>();
            if (varname.Contains("BACK"))
                return page > 0;
            else
                return page < pagecount - 1;
        }

        /// <summary>
        /// Paging controls appear only when there is more than one page.
        /// </summary>
        public static Boolean IsVisible(VMClass vmclass, string varname)
        {
            var pagecount = vmclass.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekerPageCount").GetValue<int>();
            return pagecount > 1;
        }
    }
}
