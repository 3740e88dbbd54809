/*
 * Holds the available view model names, the selected name, its descriptor and the EcoSpace used by
 * development helper pages.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using Eco.ViewModel.Runtime;

namespace Eco.MVC
{
    public class DevelopmentInfoModel
    {
        public List<string> AvailableViewModels;
        public VMClassDescriptor Content;
        public string SelectedViewModel;
        public string Name;
        public Handles.EcoSpace EcoSpace;
    }

}
