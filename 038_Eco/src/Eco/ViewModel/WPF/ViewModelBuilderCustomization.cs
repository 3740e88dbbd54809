/*
 * Declares WPF view model delegate types, each paired with an EventArgs subclass whose public
 * members any handler can read or assign; the design-time delegate reuses
 * DesignTimeSubViewVisualArgs.
 */
using System.Windows.Controls;
using System.Windows;
using Eco.ViewModel.Runtime;

namespace Eco.ViewModel.WPF
{
    public delegate void OnViewModelColumnPlacementDone(ViewModelColumnPlacementDoneArgs needsViewModelColumnArgs);
    public class ViewModelColumnPlacementDoneArgs : System.EventArgs
    {
        public ViewModelColumn Vcol { get; set; }
        public UIElement Ctrl { get; set; }
    }

    public delegate void OnPopulateMenuButton(OnPopulateMenuButtonArgs onPopulateMenuButtonArgs);
    public class OnPopulateMenuButtonArgs : System.EventArgs
    {
        public ContextMenu ContextMenu;
        public ViewModelClass ViewModelClass;
    }

    /// <summary>
    /// Unlike its neighbours, this returns bool and takes the button action itself rather than an
    /// EventArgs subclass.
    /// </summary>
    public delegate bool OnViewModelAction(ButtonActionWPF buttonActionWPF);

    public delegate void OnGridLastRowAction(OnGridLastRowActionArgs args);
    public class OnGridLastRowActionArgs : System.EventArgs
    {
        public ViewModelClass ViewModelClass;
        public ViewModelColumn ActionColumn;
        public string ArgumentText;
        /// <summary>
        /// The args object is a class instance, so whatever the handler assigns here stays visible
        /// to the invoker after the call returns.
        /// </summary>
        public bool ContinueWithStandardImp;
    }

    public delegate void OnDesignTimeSubViewVisual(DesignTimeSubViewVisualArgs args);
}
