namespace WECPOFLogic
{
  /// <summary>What the user did, as WorkTrailArgs reports it.</summary>
  public enum WorkTrailEnum
  {
    EalAction,
    Cancel,
    Close,
    Save,
    BringUpView,
    BringUpReport,
    ExecuteAction,
    ModalCancel,
    ModalOk,
    Seek
  }
}
