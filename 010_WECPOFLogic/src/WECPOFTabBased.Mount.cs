using Eco.ObjectRepresentation;

namespace WECPOFLogic
{
  public partial class WECPOFTabBased
  {
    /// <summary>
    /// Brings up the view on the object made current (Eco.Handles.CurrentContext): a screen from
    /// the factory, in a new tab when inNewTab, else stacked on the current tab (or modal, or as
    /// a pop-up), given its root and registered as the window of that root.
    /// </summary>
    internal void MountWinInNewTabPossiblyStack(string viewname, bool isModal, bool inNewTab, bool notUsedHere, bool isPopUp)
    {
      IEcoObject root = Eco.Handles.CurrentContext.GetObjectToMakeCurrent();
      bool wasAccessDenied;
      _WECPOFTabViewStackLogic.BringUpNewTabOverride = inNewTab;
      try
      {
        IWECPOFWin win = ((IWECPOFWinFactory)this).GetNewWindow(GetEcoSpace(), viewname, this, out wasAccessDenied, isModal, isPopUp, root);
        if (wasAccessDenied)
          return;
        win.SetRoot(root);
        IWECPOFWin existing;
        ((IWECPOFWindowEnvironment)this).RegisterRootedWindow(root, win, out existing);
      }
      finally
      {
        _WECPOFTabViewStackLogic.BringUpNewTabOverride = false;
      }
    }
  }
}
