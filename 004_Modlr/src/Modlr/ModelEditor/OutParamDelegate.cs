namespace Modlr.ModelEditor
{
  /// <summary>
  /// Generic callback that answers through an out parameter.
  /// </summary>
  public delegate void OutParamDelegate<A, R>(A arg, out R result);
}
