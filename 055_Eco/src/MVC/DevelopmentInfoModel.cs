/*
 * Field-only holder of available view model names, a selected view model name, a
 * VMClassDescriptor, a name and an EcoSpace.
 */
using Eco.Handles;
using Eco.ViewModel.Runtime;
using System;
using System.Collections.Generic;


namespace Eco.MVC
{
        public class DevelopmentInfoModel
        {
            public List<string> AvailableViewModels;
            public VMClassDescriptor Content;
            public String SelectedViewModel;
            public string Name;
            public EcoSpace EcoSpace;
        }
}
