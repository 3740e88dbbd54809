/*
 * A Flexpanel that configures itself from a view model class once its post-box id property is set.
 * When it is used as a ListView's items panel, it also copies its flex layout settings onto the
 * enclosing grid. Initialization runs at most once per instance. The layout copy runs on a layout
 * pass and then unsubscribes itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FlexPanelLayout;

namespace Eco.ViewModel.WPF {
  public class FlexPanelWithLateInit : Flexpanel {
    /// <summary>
    /// Set on the first successful id check so the settings are applied only once, even if the id
    /// later changes.
    /// </summary>
    bool _initiated;
    public static DependencyProperty ViewModelClassPostBoxInstanceIdProperty = DependencyProperty.Register("ViewModelClassPostBoxInstanceId", typeof(string),
      typeof(FlexPanelWithLateInit), new PropertyMetadata(null, ViewModelClassPostBoxInstanceIdChanged));

    public FlexPanelWithLateInit() {
      LayoutUpdated += FlexPanelWithLateInit_LayoutUpdated;
    }

    /// <summary>
    /// Runs after each layout pass until the templated parent is known. It only unsubscribes once
    /// the panel is found inside a ListView's ItemsPresenter, whether or not the ListView sits in
    /// the expected grid.
    /// </summary>
    void FlexPanelWithLateInit_LayoutUpdated(object sender, EventArgs e) {

      var container = TemplatedParent;
      if (container is ItemsPresenter && (container as ItemsPresenter).TemplatedParent is ListView) {
        var lv = (container as ItemsPresenter).TemplatedParent as ListView;
        if (lv.Parent is GridForDatagridAndGroupBox) {
          var parent = lv.Parent as GridForDatagridAndGroupBox;
          // Grow, ignore-content, align-self and float values set on this panel are moved up to
          // the grid, so the outer flex layout sees them.
          SetGrow(parent, GetGrow(this));
          SetIgnoreContent(parent, GetIgnoreContent(this));
          SetAlignSelf(parent, GetAlignSelf(this));
          SetFloatInParent(parent, GetFloatInParent(this));
        }
        LayoutUpdated -= FlexPanelWithLateInit_LayoutUpdated;
      }
    }

    static void ViewModelClassPostBoxInstanceIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      (d as FlexPanelWithLateInit).CheckInit();
    }

    void CheckInit() {
      // Runs only for a non-null, non-empty id.
      if (!_initiated && !string.IsNullOrEmpty((string)GetValue(ViewModelClassPostBoxInstanceIdProperty))) {
        // The flag is set before the lookup, so an id that finds no view model is never retried.
        _initiated = true;
        var vm = ViewModelWPFUserControl.FindViewModelClassFromPostBoxInstanceId((string)GetValue(ViewModelClassPostBoxInstanceIdProperty));
        if (vm != null) {
          var pc = (vm.ViewModelClass).PlacingContainer;
          ViewModelImplementorWPF.InitFlexPanelFromSettingsInPlacinContainerRuntime(null, this, pc, null, null, vm.ViewModelImplementorWPF, vm.ViewModelClass);
        }
      }
    }
  }
}
