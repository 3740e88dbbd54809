/*
 * Event data sent after a menu or context menu is populated, giving its view-model class, command
 * target and main-menu flag.
 */
using System;
using Eco.ViewModel.Runtime;
using System.Windows.Controls;
using System.Windows;

namespace WECPOFLogic
{
  public class AfterMenuPopulateArgs : EventArgs
  {
    public ViewModelClass ViewModelClass = null;
    public FrameworkElement CommandTarget = null;
    public ContextMenu ContextMenu = null;
    public Menu Menu = null;
    public bool IsMainMenu = false;
  }
}
