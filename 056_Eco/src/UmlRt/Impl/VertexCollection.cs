/*
 * Typed vertex collection adding no members beyond its base.
 */
namespace Eco.UmlRt.Impl
{
  public sealed class VertexCollection : ModelElementCollectionBaseY<IVertex>, IModelElementCollection, IVertexCollection
  {
  }
}
