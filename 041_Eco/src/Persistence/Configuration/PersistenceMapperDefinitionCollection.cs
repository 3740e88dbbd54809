/*
 * Keeps named PersistenceMapperDefinitions for a SqlDatabaseConfig and turns them into a
 * PersistenceMapperDictionary of live mapper instances. GetMapperDictionary builds and caches that
 * dictionary on its first call, and Add and OnInsertComplete drop the cache so the next call
 * rebuilds it. The dictionary's FindMapping picks a mapper by an explicit mapper name. Without
 * one, it falls back in turn to the member name, the target type name, "Enum" and the inner type
 * of a nullable. The single-column finders add a type check and not-found errors on top of that
 * lookup.
 */
using System;
using System.Collections;
using Eco.Exceptions;
using Eco.Persistence.Configuration;
using Eco.Interfaces;
using Eco.Support;

namespace Eco.Persistence.Configuration {
  /// <summary>
  /// A collection of <see cref="PersistenceMapperDefinition"/>.
  /// </summary>
  [Serializable()]
  public sealed class PersistenceMapperDefinitionCollection : CollectionBase
  {
    private readonly SqlDatabaseConfig config;
    private PersistenceMapperDictionary m_PersistenceMapperDictionary;
    public PersistenceMapperDefinitionCollection(SqlDatabaseConfig config)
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
      PersistenceMapperDefinition i = (PersistenceMapperDefinition)value;
      i.Owner = this;
      // Owner is set first, so the default name passes through the name setter's uniqueness check
      // and is skipped if another item already has it.
      if (i.Name == null || i.Name.Length == 0)
        i.Name = "TypeName or MemberName";
      m_PersistenceMapperDictionary = null;
    }


    public PersistenceMapperDefinition this[int index]
    {
      get { return (PersistenceMapperDefinition)this.List[index]; }
    }


    public void Add(PersistenceMapperDefinition def)
    {
      if (def == null)
        throw new ArgumentNullException("def");

      m_PersistenceMapperDictionary = null;
      // An existing definition with the same name keeps its place and takes the new type name,
      // which its own setter validates; the passed object is not added.
      PersistenceMapperDefinition d = FindByName(def.Name);
      if (d == null)
        List.Add(def);
      else
        d.MapperTypeName = def.MapperTypeName;
    }

    public void AddRange(PersistenceMapperDefinition[] defs)
    {
      foreach (PersistenceMapperDefinition i in defs)
      {
        Add(i);
      }
    }

    public PersistenceMapperDefinition FindByName(string name)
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

    public void Assign(PersistenceMapperDefinitionCollection source)
    {
      if (source == null)
        throw new ArgumentNullException("source");

      Clear();

      for (int i = 0; i < source.Count; i++)
      {
        // Mapper is copied before Name, and Add then merges duplicate names from the source into a
        // single entry.
        PersistenceMapperDefinition imd = new PersistenceMapperDefinition();
        imd.Mapper = source[i].Mapper;
        imd.Name = source[i].Name;
        Add(imd);
      }
    }

    public PersistenceMapperDictionary GetMapperDictionary()
    {
      if (m_PersistenceMapperDictionary == null)
      {
        m_PersistenceMapperDictionary = new PersistenceMapperDictionary();
        foreach (PersistenceMapperDefinition imd in this)
          m_PersistenceMapperDictionary.Add(imd);
      }
      return m_PersistenceMapperDictionary;
    }
  }

  /// <summary>
  /// A Dictionary of <see cref="PersistenceMapperDefinition"/>.
  /// </summary>
  public class PersistenceMapperDictionary
  {
    readonly Hashtable hashtable = new Hashtable();

    internal void Add(PersistenceMapperDefinition pmd)
    {
      if (pmd.Name.Length == 0)
        throw new EcoException(Interfaces.InterfacesStringRes.sMapperDefinitionHasNoName);

      Type type = pmd.Mapper;
      if (type == null)
        throw new EcoException(Interfaces.InterfacesStringRes.sMapperDefinitionHasNoMapper(pmd.Name));

      // Needs a public parameterless constructor; each Add creates one mapper instance, and every
      // later lookup under that name returns that same object.
      object obj = Activator.CreateInstance(type);

      if (obj == null)
        throw new EcoException(Interfaces.InterfacesStringRes.sUnableToInstantiateMapper(pmd.Name));

      if (!(obj is IAttributemapping) && !(obj is ISingleColumnAttributemapping))
        throw new EcoException(Interfaces.InterfacesStringRes.sMapperDoesNotSupportMappingInterfaces(pmd.Name, type.ToString()));

      // Indexer assignment overwrites, so a repeated name keeps the last mapper.
      hashtable[pmd.Name] = obj;
    }

    public object FindMapping(string mapperName, string memberName, Type targetType)
    {
      object res = null;
      // An explicit mapper name other than "<Default>" is looked up alone, with no fallback; a
      // miss returns null.
      if (!string.IsNullOrEmpty(mapperName) && mapperName != "<Default>")
        res = hashtable[mapperName];
      else
      {
        if (!string.IsNullOrEmpty(memberName))
          res = hashtable[memberName];
        if (res == null && targetType != null)
          res = hashtable[targetType.ToString()];
        if (res == null && targetType != null && targetType.IsEnum)
          res = hashtable["Enum"];
        // For int?, the full name "System.Nullable`1[System.Int32]" was already tried above; on a
        // miss the inner "System.Int32" is tried next, then "Enum" if the inner type is an enum.
        if (res == null && TypeSupport.IsNullable(targetType))
        {
          var innerType = targetType.GetGenericArguments()[0];
          res = hashtable[innerType.ToString()];
          if (res == null && innerType.IsEnum)
            res = hashtable["Enum"];
        }
      }
      return res;
    }

    ISingleColumnAttributemapping FindSingleColumnMapping(string name, Type targetType)
    {
      object m = FindMapping(name, null, targetType);
      if (m is ISingleColumnAttributemapping)
        return m as ISingleColumnAttributemapping;
      // A mapping found under the key that lacks the single-column interface is an error rather
      // than a miss.
      if (m != null)
        throw new EcoException(Interfaces.InterfacesStringRes.sMappingIsNotSingleColumn(targetType, m.GetType()));
      return null;
    }

    public ISingleColumnAttributemapping FindSingleColumnMappingByName(string name)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentException("name");

      // Passing no target type limits the lookup to the given name: for "X", only hashtable["X"]
      // is read.
      return FindSingleColumnMapping(name, null);
    }

    public ISingleColumnAttributemapping FindEnsuredSingleColumnMappingByName(string name)
    {
      ISingleColumnAttributemapping i = FindSingleColumnMapping(name, null);
      if (i == null)
        throw new EcoException(Interfaces.InterfacesStringRes.sUnableToFindSingleColumnMapping(name));
      return i;
    }

    public ISingleColumnAttributemapping FindSingleColumnMappingByType(Type targetType)
    {
      if (targetType == null)
        throw new ArgumentNullException("targetType");

      // With no mapper name, the full fallback chain runs, from the type's own name to "Enum" and
      // the nullable inner type.
      return FindSingleColumnMapping(null, targetType);
    }

    public ISingleColumnAttributemapping FindEnsuredSingleColumnMappingByType(Type targetType)
    {
      ISingleColumnAttributemapping i = FindSingleColumnMappingByType(targetType);
      if (i == null)
        throw new EcoException(Interfaces.InterfacesStringRes.sUnableToFindSingleColumnMapping(targetType));
      return i;
    }
  }
}
