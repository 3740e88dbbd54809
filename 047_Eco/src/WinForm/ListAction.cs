namespace Eco.WinForm
{
  /// <summary>
  /// What an EcoListActionExtender does with the list of its root handle when the extended
  /// control is clicked; None does nothing, Action runs the action expression on the current row.
  /// </summary>
  public enum ListAction
  {
    None,
    Add,
    Delete,
    Unlink,
    First,
    Prior,
    Next,
    Last,
    Action
  }
}
