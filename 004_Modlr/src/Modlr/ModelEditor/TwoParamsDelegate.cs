/*
 * Declares a generic callback that takes a sender of type A and a value of type B.
 */
namespace Modlr.ModelEditor
{
  public delegate void TwoParamsDelegate<A, B>(A sender, B value);
}
