/*
 * A UserControl for one ListView row that fills itself with a new Grid and lets the view model
 * build that grid through its per-row callback. A build happens when the post-box id or RootObject
 * changes, provided the id is non-empty and a DataContext exists. A DataContext change does not
 * rebuild the row by itself. It only clears the flag, so the next property change rebuilds it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using Eco.ViewModel.WPF;
using Eco.Handles;
using System.Diagnostics;

namespace Eco.ViewModel.WPF {
  public class PlacingContainerListViewRow : UserControl {
    bool _initiated;

    public static DependencyProperty ViewModelClassPostBoxInstanceIdProperty =
      DependencyProperty.Register("ViewModelClassPostBoxInstanceId", typeof(string), typeof(PlacingContainerListViewRow),
        new PropertyMetadata(null, ViewModelClassPostBoxInstanceIdChanged));
    public static DependencyProperty RootObjectProperty =
       DependencyProperty.Register("RootObject", typeof(IEcoObject), typeof(PlacingContainerListViewRow),
         new PropertyMetadata(null, RootObjectChanged));

    public PlacingContainerListViewRow() {
      // Allows the next id or RootObject change to build the row again for the new data item.
      DataContextChanged += (s, e) => {
        _initiated = false;
      };
    }

    static void ViewModelClassPostBoxInstanceIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      (d as PlacingContainerListViewRow).CheckInit();
    }

    static void RootObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      (d as PlacingContainerListViewRow).CheckInit();
    }

    void CheckInit() {
      // All three conditions must hold. An id that arrives before the DataContext is skipped and
      // is handled by a later property change.
      if (!_initiated && !string.IsNullOrEmpty((string)GetValue(ViewModelClassPostBoxInstanceIdProperty)) && DataContext != null) {
        _initiated = true;
        // The previous content is replaced before the lookup, so the row is left as an empty grid
        // if no view model is found.
        var rowgrid = new Grid();
        Content = rowgrid;
        var vm = ViewModelWPFUserControl.FindViewModelClassFromPostBoxInstanceId((string)GetValue(ViewModelClassPostBoxInstanceIdProperty));
        if (vm != null) {
          try {
            vm.ViewModelImplementorWPF.CallbackPerRowInListView(vm.ViewModelClass, rowgrid);

          }
          catch (Exception e) {
            Trace.WriteLine("PlacingCOntainer ListViewRow Issue: " + e.Message);
          }
        }
      }
    }

    /// <summary>
    /// This wrapper is read-only, so the value must come from a binding or SetValue.
    /// </summary>
    public IEcoObject RootObject { get { return (IEcoObject)GetValue(RootObjectProperty); } }

  }
}
