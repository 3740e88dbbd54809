using Eco.Handles;
using Eco.ObjectRepresentation;

namespace WECPOFLogic
{
  /// <summary>Makes the screen that shows a view model (by name) in a window environment.</summary>
  public interface IWECPOFWinFactory
  {
    IWECPOFWin GetNewWindow(EcoSpace es, string viewModelName, IWECPOFWindowEnvironment env, out bool wasAccessDenied, bool newWindowIsModal, bool newWindowIsPopUp, IEcoObject intendedRoot);
  }
}
