/*
 * Declares a generic callback that takes a single sender argument of type A.
 */
namespace Modlr.ModelEditor
{
  public delegate void OneParamDelegate<A>(A sender);
}
