/*
 * Declares a callback that takes no arguments and returns nothing.
 */
namespace Modlr.ModelEditor
{
  public delegate void ZeroParamsDelegate();
}
