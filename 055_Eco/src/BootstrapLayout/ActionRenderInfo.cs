/*
 * Groups a view model column, an action delegate and a list of grid controls for in-place popup
 * content.
 */
namespace Eco.BootstrapLayout
{
    public class ActionRenderInfo
    {
        public System.Collections.Generic.List<GridControl> InPlacePopupContentList { get; internal set; }

        public Eco.ViewModel.Runtime.ViewModelColumn column;
        public System.Action action;

        public ActionRenderInfo()
        {
        }
    }
}
