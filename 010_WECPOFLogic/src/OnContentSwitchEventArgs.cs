using System;

namespace WECPOFLogic
{
  /// <summary>The screen shown in a tab changed (one stacked, unstacked, added or closed).</summary>
  public class OnContentSwitchEventArgs : EventArgs
  {
    public IWECPOFWin NewContent;
  }
}
