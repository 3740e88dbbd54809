/*
 * Keeps KeyMapperDefinitions with unique names for a SqlDatabaseConfig and passes that config's
 * type resolution service on to them. Each item inserted through List gets its Owner set in
 * OnInsertComplete, and a nameless item also gets a default name there.
 */
using System;
using System.Collections;

namespace Eco.Persistence.Configuration
{
  /// <summary>
  /// A collection of <see cref="KeyMapperDefinition"/>.
  /// </summary>
  [Serializable()]
  public sealed class KeyMapperDefinitionCollection : CollectionBase
  {
    private readonly SqlDatabaseConfig config;

    public KeyMapperDefinitionCollection(SqlDatabaseConfig config)
    {
      this.config = config;       
    }

    public System.ComponentModel.Design.ITypeResolutionService TypeResolutionService
    {
      get
      {
        if (config != null)
          return config.TypeResolutionService;
        return null;
      }
    }

    protected override  void OnInsertComplete( int index, Object value )
    {
      base.OnInsertComplete( index, value );
      KeyMapperDefinition i = (KeyMapperDefinition)value;
      i.Owner = this;
      // Owner is already set at this point, so the default name goes through the uniqueness check;
      // if another item already holds that name, the name stays empty.
      if (i.Name == null || i.Name.Length == 0) 
        i.Name = "Id mapper name";
    }


    public KeyMapperDefinition this[int index]
    {
      get { return (KeyMapperDefinition)this.List[index]; }
    }


    public void Add(KeyMapperDefinition def)
    {
      if (def == null)
        throw new ArgumentNullException("def");
      // A definition whose name is already present is dropped without an error.
      if (!NameExists(def.Name))
        List.Add(def);
    }

    public void AddRange(KeyMapperDefinition[] defs)
    {
      foreach (KeyMapperDefinition imd in defs)
        Add(imd);
    }

    public KeyMapperDefinition FindByName(string name)
    {
      for (int i = 0; i < Count; i++)
        if (this[i].Name == name)
          return this[i];
      return null;
    }

    public bool NameExists(string name)
    {
      return FindByName(name) != null;
    }

    public void Assign(KeyMapperDefinitionCollection source)
    {
      if (source == null)
        throw new ArgumentNullException("source");

      Clear();

      for (int i = 0; i < source.Count; i++)
      {
        // Copies are built before they are added, so Name is set while there is no owner and only
        // Add checks uniqueness. Reading the source's Mapper validates each source type.
        KeyMapperDefinition imd = new KeyMapperDefinition();
        imd.Mapper = source[i].Mapper;
        imd.Name = source[i].Name;
        Add(imd);
      }
    }
  }
}
