/*
 * Typed association collection that adds no members beyond its base.
 */
namespace Eco.UmlRt.Impl
{
  public class AssociationCollection : ModelElementCollectionBaseY<IAssociation>, IAssociationCollection
  {
  }
}
