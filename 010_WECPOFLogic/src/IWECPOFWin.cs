using System;
using Eco.Handles;
using Eco.ObjectRepresentation;

namespace WECPOFLogic
{
  /// <summary>
  /// One screen of the WECPOF shell: a view model shown on a root object, in an EcoSpace, hosted
  /// by a window environment.
  /// </summary>
  public interface IWECPOFWin
  {
    string ViewModelName { get; set; }
    /// <summary>The screen's own dirty-list context.</summary>
    Guid Identity { get; }
    void SaveContext();
    EcoSpace GetEcoSpace();
    IExternalVariableList GetVariables();
    IEcoObject GetRoot();
    void SetRoot(IEcoObject viewmodelroot);
    void EnterModalState(ActionInfoToUseOnOk actionExecuteOnOk, string expressionForModelOkEnable);
    void BringToFront(IWECPOFWindowEnvironment env);
    void RemoveFromWinEnvironment(IWECPOFWindowEnvironment wECPOFWindowEnvironment);
    void TearDown();
  }
}
