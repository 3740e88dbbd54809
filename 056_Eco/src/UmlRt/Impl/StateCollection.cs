/*
 * State collection built on CollectionBaseY, adding no members of its own.
 */
namespace Eco.UmlRt.Impl
{
  public sealed class StateCollection : CollectionBaseY<IState>, IStateCollection
  {
  }
}
