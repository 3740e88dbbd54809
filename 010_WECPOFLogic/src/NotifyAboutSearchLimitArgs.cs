using System;

namespace WECPOFLogic
{
  /// <summary>A search filled its limit of rows (CurrentLimit): there may be more.</summary>
  public class NotifyAboutSearchLimitArgs : EventArgs
  {
    public Eco.ViewModel.Runtime.ViewModel ViewModel;
    public int CurrentLimit;
  }
}
