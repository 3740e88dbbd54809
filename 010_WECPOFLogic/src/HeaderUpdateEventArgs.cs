/*
 * Event data carrying a StackPanel and an IWECPOFWin screen.
 */
using System;
using System.Windows.Controls;

namespace WECPOFLogic
{
  public class HeaderUpdateEventArgs : EventArgs
  {
    public StackPanel StackPanel;
    public IWECPOFWin Screen;
  }
}
