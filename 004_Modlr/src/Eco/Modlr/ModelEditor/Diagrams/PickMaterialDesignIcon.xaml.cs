using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.WPF;
using Modlr.Logic;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Eco.Modlr.ModelEditor.Diagrams
{
  /// <summary>
  /// Interaction logic for PickMaterialDesignIcon.xaml
  /// </summary>
  public partial class PickMaterialDesignIcon : UserControl
  {
    /// <summary>
    /// One popup is shared by every caller and reused between openings until ClearOnModelChange
    /// drops it.
    /// </summary>
    private static Popup _popup;
    // initialize on demand method
    // Try to only create a new instance of the popup if straight-up needed.
    public PickMaterialDesignIcon()
    {
      InitializeComponent();
      ResourceDictionary rd = new ResourceDictionary()
      {
        Source = new Uri("pack://application:,,,/" + this.GetType().Assembly.FullName + ";component/EAInformationStyles.xaml", System.UriKind.RelativeOrAbsolute)
      };
      Resources.MergedDictionaries.Add(rd);

    }

    public static void ClearOnModelChange()
    {
      // Closes the popup and drops it so the next BringUp builds a new view bound to the current
      // ecospace.
      if (_popup != null)
      {
        _popup.IsOpen = false;
        _popup = null;
      }
    }

    public static void BringUp(FrameworkElement target, ModelElement theModelElementWithTaggedValuesForIcon)
    {
      if (_popup == null)
        _popup = new Popup();
      // StaysOpen false makes the popup close when the user clicks outside it; it is set again
      // after opening.
      _popup.StaysOpen = false;
      // The double-click handler is attached only when the view is created, so reusing the popup
      // never subscribes it twice.
      if (!(_popup.Child is PickMaterialDesignIcon))
      {
        var pickIconWindow = new PickMaterialDesignIcon();
				pickIconWindow.PickMaterialDesignIconVM.OnDoubleClickInGrids += PickMaterialDesignIcon_OnDoubleClickInGrids;
        _popup.Child = pickIconWindow;
      }

      // Ensure we have the correct data to filter on when using SQL in OCL
      EnsureWeHaveTheTransientIconCopies();

      (_popup.Child as PickMaterialDesignIcon).PickMaterialDesignIconVM.SetEcoSpace(GA.Singleton.GetCurrentEcoSpace());
      (_popup.Child as PickMaterialDesignIcon).PickMaterialDesignIconVM.ViewModel.SetOclVariableValueFromName("vModelElementWithTV", theModelElementWithTaggedValuesForIcon);

      // With a null target the popup opens at the mouse pointer; otherwise it opens to the right
      // of the target.
      _popup.PlacementTarget = target;
      if (target == null)
        _popup.Placement = PlacementMode.MousePoint;
      else
        _popup.Placement = PlacementMode.Right;
      _popup.IsOpen = true;
      _popup.StaysOpen = false;
    }

    /// <summary>
    /// Icon objects are filled in only when the current ecospace holds none, so each ecospace gets
    /// them once; an ecospace that already has some is not topped up.
    /// </summary>
    private static void EnsureWeHaveTheTransientIconCopies()
    {
      var iconCS = (Eco.Handles.DefaultEcoSpace)GA.Singleton.GetCurrentEcoSpace();
      int numIcons = iconCS.Extents.AllInstances<TelmeVan.MaterialDesignIconTransient>().Count;
      // Filter DB which is slow on type with "TaggedValues" OCL... ensure we have local and CS copy we can filter faster
      if (numIcons == 0)
      {
        // We need to transform string icon code keys to MaterialDesignIcon object with decimal char representation readable from (MVVM) OCL attributes...
        Dictionary<string, string> _IconNameToValueDict = WECPOFLogic.WECPOFTabBased.IconNameToValueDict;
        foreach (var item in _IconNameToValueDict)
        {
          var iconTransient = new TelmeVan.MaterialDesignIconTransient(iconCS);
          iconTransient.IconName = item.Key;
          iconTransient.IconChar = item.Value; // M4D XAML
          if (item.Value.Length == 1)
            iconTransient.IconCode = $"{((int)item.Value[0]):X4}"; // ECO C# codepoints in hex
        }
      }
    }

    private static void PickMaterialDesignIcon_OnDoubleClickInGrids(object sender, OnDoubleClickInGridsArgs e)
    {
      e.Handled = true;
      // Only FoundRow rows navigate. The row's ModelElement is used first, then its
      // AbstractDiagram; a row with neither is ignored.
      if (e.Element is IObject && (e.Element as IObject).AsObject is TelmeVan.FoundRow)
      {
        MdrSuper oModelElement = ((e.Element as IObject).AsObject as TelmeVan.FoundRow).ModelElement;
        if (oModelElement == null)
          oModelElement = ((e.Element as IObject).AsObject as TelmeVan.FoundRow).AbstractDiagram;
        if (oModelElement != null)
        {
          // The seek parameter is read from the shared FindInModelSingleton, so this popup
          // navigates the same way as FindInModel.
          var seekParam = GA.Singleton.GetCurrentEcoSpace().Ocl.Evaluate("FindInModelSingleton.oclsingleton").GetValue<TelmeVan.FindInModelSingleton>().SeekParam;
          ModlrLogic.HandleStandardNavigationForObject(GA.Singleton.GetCurrentEcoSpace(), oModelElement, seekParam);
        }
      }
    }
  }
}
