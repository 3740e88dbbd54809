/*
 * Typed transition collection adding no members beyond CollectionBaseY.
 */
namespace Eco.UmlRt.Impl
{
  public class TransitionCollection : CollectionBaseY<ITransition>, ITransitionCollection
  {
  }
}
