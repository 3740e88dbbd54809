/*
 * Enumerates whether a wrapper sits at top level or is nested; top is the default.
 */
namespace Modlr.ModelEditor.Wrappers
{
  public enum WrapperLevel
  {
    top, nested
  }
}
