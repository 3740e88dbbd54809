/*
 * Pages through search results using two view-model OCL variables, vSeekerPage (the zero-based
 * current page) and vSeekerPageCount. Actions whose names start with "__SM_" move the page back,
 * forward, or to either end, kept within zero and count minus one, and then rerun the search. The
 * enabled and visible checks read the same two variables to decide whether each kind of navigation
 * applies.
 */
using System;
using System.Linq;

namespace Eco.MVC
{
    public static class SeekMoreHelper
    {
        public static void HandleSeekMoreAction(ViewModel.Runtime.VMClass vmclass, string action)
        {
            int seeker_page = vmclass.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekerPage").GetValue<int>();
            int seeker_page_count = vmclass.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekerPageCount").GetValue<int>();

            if (action == "__SM_BACK")
                vmclass.ViewModelClass.ViewModel.SetOclVariableValueFromName("vSeekerPage", Math.Max(0, seeker_page - 1));
            else if (action == "__SM_FULLBACK")
                vmclass.ViewModelClass.ViewModel.SetOclVariableValueFromName("vSeekerPage", 0);
            else if (action == "__SM_FORWARD")
                vmclass.ViewModelClass.ViewModel.SetOclVariableValueFromName("vSeekerPage", Math.Min(seeker_page + 1, seeker_page_count - 1));
            else if (action == "__SM_FULLFORWARD")
            {
                vmclass.ViewModelClass.ViewModel.SetOclVariableValueFromName("vSeekerPage", seeker_page_count - 1);
            }

            // Runs for every action, so an unrecognised "__SM_" name reruns the search on the
            // current page.
            vmclass.ViewModelClass.ViewModel.ExecuteSearchAction(true);
        }

        public static bool IsSeekMoreAction(string actionref)
        {
            return actionref.StartsWith("__SM_");
        }

        public static bool IsEnabled(ViewModel.Runtime.VMClass vmclass, string varname)
        {
            int seeker_page = vmclass.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekerPage").GetValue<int>();
            int seeker_page_count = vmclass.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekerPageCount").GetValue<int>();
            // Any name containing "BACK", including FULLBACK, is enabled only past the first page;
            // every other name is enabled only before the last page.
            if(varname.Contains("BACK"))
                return seeker_page > 0;
            return seeker_page < seeker_page_count - 1;
        }

        public static bool IsVisible(ViewModel.Runtime.VMClass vmclass, string varname)
        {
            int seeker_page_count = vmclass.ViewModelClass.ViewModel.GetOclVariableValueFromName("vSeekerPageCount").GetValue<int>();
            // Hidden when there are zero or one pages.
            return seeker_page_count > 1;
        }
    }
}
