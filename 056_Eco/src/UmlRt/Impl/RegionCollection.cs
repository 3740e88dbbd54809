/*
 * Region collection typed to IRegion, adding no members of its own.
 */
namespace Eco.UmlRt.Impl
{
  public sealed class RegionCollection : ModelElementCollectionBaseY<IRegion>, IModelElementCollection, IRegionCollection
  {
  }
}
