using System.Collections.Generic;
using Eco.BootstrapLayout;
using Eco.CSSGridLayout;
using Eco.ViewModel.Runtime;
using NorviRen.MVC.Core;

namespace StreamingApp
{
    /// <summary>
    /// What the server-side Blazor app shares: the layout of each view model (its CSS grid styles
    /// and the grid controls in it), made once per view by the CSS grid UI creator.
    /// </summary>
    public static class StreamingAppBlazorSingleton
    {
        static readonly Dictionary<string, BlazorScreen> _screens = new Dictionary<string, BlazorScreen>();

        public static BlazorScreen GetViewComponent(string viewModelRuntimeName, VMClass vmClass)
        {
            lock (_screens)
            {
                BlazorScreen screen;
                if (!_screens.TryGetValue(viewModelRuntimeName, out screen))
                {
                    var renderer = new BlazorControlRenderer();
                    var creator = new CSSGridViewUICreator(renderer, new List<RenderingDevInfo>(), null);
                    ViewModelRTCreator.CreateDataAndUI(null, creator, vmClass.ViewModelClass.ViewModel);
                    screen = renderer.BlazorScreen;
                    screen.CSSGridStyles = creator.GetCSSGridStyleDefAsString();
                    screen.ListOfSeenGridControls = creator.ListOfSeenGridControlsForBlazor;
                    _screens.Add(viewModelRuntimeName, screen);
                }
                return screen;
            }
        }
    }
}
