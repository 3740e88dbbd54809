using System.Collections.Generic;
using Eco.BootstrapLayout;
using Eco.CSSGridLayout;
using Eco.ViewModel.Runtime;
using NorviRen.MVC.Core;

namespace StreamingApp
{
    /// <summary>
    /// What the server-side Blazor app shares: the layout of each view model (its CSS grid styles
    /// and the grid controls in it), made once per view model instance by the CSS grid UI creator
    /// (the grid controls hold that instance's columns, whose editors read its objects).
    /// </summary>
    public static class StreamingAppBlazorSingleton
    {
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Eco.ViewModel.Runtime.ViewModel, BlazorScreen> _screens = new();

        public static BlazorScreen GetViewComponent(string viewModelRuntimeName, VMClass vmClass)
        {
            lock (_screens)
            {
                BlazorScreen screen;
                if (!_screens.TryGetValue(vmClass.ViewModelClass.ViewModel, out screen))
                {
                    var renderer = new BlazorControlRenderer();
                    var creator = new CSSGridViewUICreator(renderer, new List<RenderingDevInfo>(), null);
                    ViewModelRTCreator.CreateDataAndUI(null, creator, vmClass.ViewModelClass.ViewModel);
                    screen = renderer.BlazorScreen;
                    screen.CSSGridStyles = creator.GetCSSGridStyleDefAsString();
                    screen.ListOfSeenGridControls = creator.ListOfSeenGridControlsForBlazor;
                    _screens.Add(vmClass.ViewModelClass.ViewModel, screen);
                }
                return screen;
            }
        }
    }
}
