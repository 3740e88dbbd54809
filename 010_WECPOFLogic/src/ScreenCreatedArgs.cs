using System;
using Eco.Handles;

namespace WECPOFLogic
{
  /// <summary>
  /// A screen made (before and after its view is populated) or closed, with its view model,
  /// EcoSpace and window environment.
  /// </summary>
  public class ScreenCreatedArgs : EventArgs
  {
    public WECPOFTabBasedScreen Screen;
    public EcoSpace EcoSpace;
    public string ViewModelName;
    public IWECPOFWindowEnvironment Env;
  }
}
