/*
 * Holds per-screen Blazor state: grid CSS styles, a grid-control list and an initially empty
 * component list.
 */
using System.Collections.Generic;
using Eco.BootstrapLayout;

namespace NorviRen.MVC.Core;

public class BlazorScreen
{
    public string CSSGridStyles { get; set; }

    public List<GridControl> ListOfSeenGridControls { get; set; }
    public List<ViewModelControlComponent> ListOfComponentsInScreen = [];
}
