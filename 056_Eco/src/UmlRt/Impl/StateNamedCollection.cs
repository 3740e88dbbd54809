/*
 * Named state collection that also satisfies IStateCollection, adding no members.
 */
namespace Eco.UmlRt.Impl
{
  public sealed class StateNamedCollection : ModelElementCollectionBaseY<IState>, IModelElementCollection, IStateNamedCollection, IStateCollection
  {
  }
}
