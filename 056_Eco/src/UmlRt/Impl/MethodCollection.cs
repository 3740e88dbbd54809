/*
 * Typed collection of methods that also acts as a feature collection, forwarding name lookup and
 * indexing to its own typed members.
 */
namespace Eco.UmlRt.Impl
{
  public class MethodCollection : ModelElementCollectionBaseY<IMethod>, IFeatureCollection, IMethodCollection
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
  }
}
