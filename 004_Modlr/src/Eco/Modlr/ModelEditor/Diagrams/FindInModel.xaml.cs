/*
 * Shows one shared popup that hosts the find-in-model search control, and moves to the model
 * element behind a result row that the user double-clicks. BringUp creates the static popup and
 * its child control on demand and attaches the double-click handler only when it creates that
 * child. On every call it rebinds the view to the current EcoSpace and to the singleton search
 * root. ClearOnModelChange closes and drops the popup, so the next BringUp builds a new popup and
 * a new control. The double-click handler takes the row's ModelElement, or its AbstractDiagram if
 * that is null, and passes it with the singleton's SeekParam to the standard navigation.
 */
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.WPF;
using Modlr.Logic;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Eco.Modlr.ModelEditor.Diagrams
{
  /// <summary>
	/// Interaction logic for FindInModel.xaml
	/// </summary>
	public partial class FindInModel : UserControl
  {
    /// <summary>
    /// The popup is static, so every caller shares one popup per process until ClearOnModelChange
    /// sets it to null.
    /// </summary>
    private static System.Windows.Controls.Primitives.Popup _popup;
    // initialize on demand method
    // Try to only create a new instance of the popup if straight-up needed.
    public FindInModel()
    {
      this.InitializeComponent();
      // The pack URI is built from this assembly's full name, so the shared styles load from the
      // assembly that contains this control.
      ResourceDictionary rd = new ResourceDictionary()
      {
        Source = new Uri("pack://application:,,,/" + this.GetType().Assembly.FullName + ";component/EAInformationStyles.xaml", System.UriKind.RelativeOrAbsolute)
      };
      Resources.MergedDictionaries.Add(rd);
    }

    public static void ClearOnModelChange()
    {
      if (_popup != null)
      {
        _popup.IsOpen = false;
        _popup = null;
      }
    }

		public static void BringUp(FrameworkElement target)
		{
			if (_popup == null)
        _popup = new System.Windows.Controls.Primitives.Popup();
      _popup.StaysOpen = false;
      // The handler is attached only when a new child is created, so repeated BringUp calls on the
      // same popup do not subscribe it more than once.
      if (!(_popup.Child is FindInModel))
      {
        var findInModel = new FindInModel();
				findInModel.FindInModelView.OnDoubleClickInGrids += FindInModelView_OnDoubleClickInGrids;
				_popup.Child = findInModel;
      }

      (_popup.Child as FindInModel).FindInModelView.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
			(_popup.Child as FindInModel).FindInModelView.RootObject = GA.Singleton.GetCurrentEcoSpace().Ocl.Evaluate("FindInModelSingleton.oclsingleton").GetValue<TelmeVan.FindInModelSingleton>();
			_popup.PlacementTarget = target;
			// A null target opens the popup at the mouse pointer; otherwise it opens to the right
			// of the target.
			if (target == null)
				_popup.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
			else
				_popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
			_popup.IsOpen = true;
			_popup.StaysOpen = false;
		}

    private static void FindInModelView_OnDoubleClickInGrids(object sender, OnDoubleClickInGridsArgs e)
    {
			// The event is marked handled before the checks, so double-clicks on rows that are not
			// FoundRow are also consumed.
			e.Handled = true;
			if (e.Element is IObject && (e.Element as IObject).AsObject is TelmeVan.FoundRow)
			{
				MdrSuper oModelElement = ((e.Element as IObject).AsObject as TelmeVan.FoundRow).ModelElement;
				if (oModelElement == null)
					oModelElement = ((e.Element as IObject).AsObject as TelmeVan.FoundRow).AbstractDiagram;
				if (oModelElement != null)
				{
					var seekParam = GA.Singleton.GetCurrentEcoSpace().Ocl.Evaluate("FindInModelSingleton.oclsingleton").GetValue<TelmeVan.FindInModelSingleton>().SeekParam;
					ModlrLogic.HandleStandardNavigationForObject(GA.Singleton.GetCurrentEcoSpace(), oModelElement, seekParam);
				}
			}
		}
	}
}
