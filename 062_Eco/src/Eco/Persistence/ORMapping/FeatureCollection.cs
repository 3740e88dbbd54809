/*
 * Adds structural feature definitions to the name-hashed base collection and looks them up by
 * name. The indexer casts with as, so an item of any other type comes back as null.
 */
namespace Eco.Persistence.ORMapping
{
  public sealed class FeatureCollection : Eco.Collections.HashBase
  {
    public void Add(StructuralFeatureDefinition value)
    {
      InternalAdd(value);
    }

    public StructuralFeatureDefinition this[string name]
    {
      get
      {
        return GetByName(name) as StructuralFeatureDefinition;
      }
    }
  }

}
