using Eco.Actions.Runtime;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;

namespace WECPOFLogic
{
  /// <summary>
  /// The shell the screens live in: it registers, stacks and closes them, keeps the menus, and
  /// is told what the user does (the work trail).
  /// </summary>
  public interface IWECPOFWindowEnvironment
  {
    MenuHandling MenuHandling { get; }
    /// <summary>The screen in visual focus.</summary>
    IWECPOFWin CurrentWindow();
    /// <summary>Pushes the value being typed in the focused control to its source.</summary>
    void ApplyAllBindings();
    /// <summary>A screen is given a new root; the environment may replace it.</summary>
    void NewRootObjectInspect(IWECPOFWin screen, ref IEcoObject ieo);
    void StartBusyAninmation();
    void BusyAninmationConsiderStop();
    void BuildSkinsMenu(System.Windows.Controls.MenuItem changeSkinMenu);
    void WorkTrailInfo_Seek(string vmname);
    void WorkTrailInfo_ModalOk(string vmname);
    void WorkTrailInfo_ModalCancel(string vmname);
    void WorkTrailInfo_ExecuteAction(string vmname, ViewModelClass vc, AbstractActionRuntime aa);
    void WorkTrailInfo_BringUpReport(string vmname, string reportname, IObject rootobject);
    void WorkTrailInfo_BringUpView(string vmname, IObject rootobject, AbstractActionRuntime aa);
    void WorkTrailInfo_Save(string vmname);
    void WorkTrailInfo_Close(string vmname);
    void WorkTrailInfo_Cancel(string vmname);
    void WorkTrailInfo_EalAction(string vmname, string buttonName);
    void AddWindow(IWECPOFWin wECPOFWin);
    void RegisterRootedWindow(IEcoObject viewmodelroot, IWECPOFWin wpw, out IWECPOFWin existingInstance);
    void ReplaceFirstAndBringSecondForward(IWECPOFWin wpw, IWECPOFWin existingInstance);
    void EnterModalState(IWECPOFWin wECPOFWin, ActionInfoToUseOnOk actionExecuteOnOk, string expressionForModelOkEnable);
    void WindowIsClosing(IWECPOFWin wECPOFWin, out bool cancel);
  }
}
