/*
 * Typed trigger collection adding no members beyond CollectionBaseY.
 */
namespace Eco.UmlRt.Impl
{
  public sealed class TriggerCollection : CollectionBaseY<ITrigger>, ITriggerCollection
  {
  }
}
