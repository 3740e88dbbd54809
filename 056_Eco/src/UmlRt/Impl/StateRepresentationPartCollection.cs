/*
 * Typed collection of state representation parts with no members of its own.
 */
namespace Eco.UmlRt.Impl
{
  public class StateRepresentationPartCollection : CollectionBaseY<IStateRepresentationPart>, IStateRepresentationPartCollection
  {
  }
}
