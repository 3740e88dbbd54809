/*
 * Typed collection of attributes that also serves as a feature collection and a structural feature
 * collection. Its explicit interface members forward name lookup and indexing to the collection's
 * own typed members, whose IAttribute results are widened to each interface's element type.
 */
namespace Eco.UmlRt.Impl
{
  public class AttributeCollection : ModelElementCollectionBaseY<IAttribute>, IFeatureCollection, IStructuralFeatureCollection, IAttributeCollection
  {
    #region IFeatureCollection Members

    IFeature IFeatureCollection.GetItemByName(string Name)
    {
      return this.GetItemByName(Name);
    }

    IFeature IFeatureCollection.this[int index]
    {
      get { return this[index]; }
    }

    #endregion

    #region IStructuralFeatureCollection Members

    IStructuralFeature IStructuralFeatureCollection.GetItemByName(string Name)
    {
      return this.GetItemByName(Name);
    }

    IStructuralFeature IStructuralFeatureCollection.this[int index]
    {
      get { return this[index]; }
    }

    #endregion
  }
}
