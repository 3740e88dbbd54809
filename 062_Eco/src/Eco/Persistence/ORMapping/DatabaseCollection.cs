/*
 * Name-hashed collection of database definitions, which the DatabaseDefinition constructor fills.
 */
namespace Eco.Persistence.ORMapping
{
  public sealed class DatabaseCollection : Eco.Collections.HashBase
  {
    public void Add(DatabaseDefinition value)
    {
      InternalAdd(value);
    }

    public DatabaseDefinition this[string name]
    {
      get
      {
        return GetByName(name) as DatabaseDefinition;
      }
    }

    /// <summary>
    /// Returns whichever database the enumeration yields first, or null when the collection is
    /// empty.
    /// </summary>
    public DatabaseDefinition Any
    {
      get
      {
        foreach (DatabaseDefinition db in this)
          return db;
        return null;
      }
    }
  }
}
