using System;

namespace WECPOFLogic
{
  /// <summary>A screen added to the shell (not the default background).</summary>
  public class OnAddWindowArgs : EventArgs
  {
    public WECPOFTabBasedScreen Win;
  }
}
