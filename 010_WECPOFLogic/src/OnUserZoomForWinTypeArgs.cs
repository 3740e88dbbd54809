using System;

namespace WECPOFLogic
{
  /// <summary>The zoom (percent) of a view model's screens: asked for when one opens (a handler may change it), told when the user zooms.</summary>
  public class OnUserZoomForWinTypeArgs : EventArgs
  {
    public string ViewName;
    public int ZoomPercentage;
  }
}
