using System;
using System.Collections;
using Eco.Support;
using Eco.Exceptions;
using Eco.Collections;
using System.ComponentModel;

namespace Eco.Persistence
{
  /// <summary>
  /// Defines a mapper intented for a specific database.
  /// </summary>
  [TypeConverter("Eco.Persistence.PMapperDefConverter, Eco.Persistence.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
  public sealed class PMapperDef
  {
    private string name;
    private PersistenceMapperDb m_Mapper;
    private PersistenceMapperDbCollection owner;

    /// <summary>
    /// "Gets/sets the name of this mapper definition."
    /// </summary>
    [Eco.Globalization.LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyName")]
    public string Name
    {
      get { return name; }
      set
      {
        if (name != value)
        {
          // A rename is silently ignored when the owning collection already holds that name,
          // compared case-insensitively. Even a case-only rename of the def itself, e.g. "Db" to
          // "DB", is ignored because it finds itself.
          if (owner == null || !owner.NameExists(value))
            name = value;
        }
      }
    }

    /// <summary>
    /// "Gets/sets the mapper that this mapper definition uses."
    /// </summary>
    [Eco.Globalization.LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyMapper")]
    public PersistenceMapperDb Mapper
    {
      get { return m_Mapper; }
      set { m_Mapper = value; }
    }

    /// <summary>
    /// Set by the collection on insert; a def without an owner accepts any name.
    /// </summary>
    internal PersistenceMapperDbCollection Owner
    {
      set { owner = value; }
    }

    /// <summary>
    /// Equal to <c>String.Format("{0}: {1}", Name, Mapper)</c>
    /// </summary>
    public override string ToString()
    {
      // For example "Main: " followed by the mapper's full type name, or "Main: <No Mapper>" when
      // no mapper is set.
      string mapperType = Mapper == null ? "<No Mapper>" : Mapper.GetType().ToString();
      return string.Format("{0}: {1}", Name, mapperType);
    }

    private bool m_ImportConfig;
    /// <summary>
    /// Gets/sets whether the configuration is imported for this mapper definition.
    /// </summary>
    public bool ImportConfig
    {
      get { return m_ImportConfig; }
      set { m_ImportConfig = value; }
    }

    private bool m_IsVersioned;
    /// <summary>
    /// If true indicates that the mapper is marked as versioned for multiple target DB scenarios
    /// </summary>
    public bool IsVersioned
    {
      get { return m_IsVersioned; }
      set { m_IsVersioned = value; }
    }
  }

  /// <summary>
  /// A typesafe collection of <see cref="PMapperDef"/>
  /// </summary>
  [Serializable]
  public sealed class PersistenceMapperDbCollection : System.Collections.CollectionBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PersistenceMapperDbCollection"/> class.
    /// </summary>
    public PersistenceMapperDbCollection()
    {
    }

    /// <summary>
    /// Called after a PMapperDef has been inserted.
    /// </summary>
    /// <param name="index">index of the PMapperDef</param>
    /// <param name="value">value of the PMapperDef</param>
    protected override void OnInsertComplete(int index, object value)
    {
      base.OnInsertComplete(index, value);
      PMapperDef def = (PMapperDef)value;
      // The owner is set before the placeholder name is applied, so a placeholder that already
      // exists in the collection is rejected by the Name setter and the name stays empty.
      def.Owner = this;

      if (def.Name == null || def.Name.Length == 0)
        def.Name = "<databasename>";
    }

    /// <summary>
    /// Gets the <see cref="PMapperDef"/> at the indicated index.
    /// </summary>
    public PMapperDef this[int index]
    {
      get
      {
        return ((PMapperDef)(List[index]));
      }
    }

    /// <summary>
    /// Adds the <see cref="PMapperDef"/> to the collection, if its name
    /// does not collide with another PMapperDef already within the collection.
    /// </summary>
    /// <param name="def">the PMapperDef to be added</param>
    public void Add(PMapperDef def)
    {
      if (def == null)
        throw new ArgumentNullException("def");

      // A def whose name already exists, compared case-insensitively, is dropped without an error.
      if (!NameExists(def.Name))
        List.Add(def);
    }

    /// <summary>
    /// Calls <see cref="Add"/> for every PMapperDef in the array
    /// </summary>
    /// <param name="defs">array of PMapperDef to be added</param>
    /// <remarks>
    /// Useful for initializing the PersistenceMapperSharer at design-time.
    /// </remarks>
    public void AddRange(PMapperDef[] defs)
    {
      foreach (PMapperDef d in defs)
        Add(d);
    }

    /// <summary>
    /// Gets the PMapperDef that has the indicated name.
    /// Gets null if no such PMapperDef can be found.
    /// The search is case independent.
    /// </summary>
    /// <param name="name">the name of the PMapperDef in the collection</param>
    public PMapperDef FindByName(string name)
    {
      for (int i = 0; i < Count; ++i)
        if (EcoSupport.CaseIndependentEqual(this[i].Name, name))
          return this[i];

      return null;
    }

    /// <summary>
    /// Determines if there is already a PMapperDef with the indicated name
    /// within the collection. Gets true if there is, else gets false.
    /// </summary>
    /// <param name="name">the name to find in the collection</param>
    public bool NameExists(string name)
    {
      return FindByName(name) != null;
    }

    /// <summary>
    /// Finds the PMapperDef that is marked as the versioned database
    /// </summary>
    public PMapperDef FindVersionedDatabase()
    {
      PMapperDef marked = null;
      // Exactly one def must be marked IsVersioned; none and two or more both throw EcoException.
      foreach (PMapperDef def in this)
      {
        if (def.IsVersioned)
        {
          if (marked != null)
            throw new EcoException(PersistenceStringRes.sMultipleVersionedDatabasesNotAllowed);
          marked = def;
        }
      }

      if (marked == null)
        throw new EcoException(PersistenceStringRes.sNoDatabaseMarkedAsVersioned);

      return marked;
    }

    /// <summary>
    /// Assigns the <paramref name="source"/> object to this instance of PersistenceMapperDbCollection
    /// </summary>
    /// <param name="source">the object to assign to this object instance.</param>
    public void Assign(PersistenceMapperDbCollection source)
    {
      if (source == null)
        throw new ArgumentNullException("source");

      // Existing entries are removed first, so this replaces the contents rather than merging.
      this.Clear();

      for (int i = 0; i < source.Count; ++i)
      {
        // Only Mapper and Name are copied; ImportConfig and IsVersioned start as false on the
        // copies, and the Mapper instance is shared with the source.
        PMapperDef item = new PMapperDef();
        item.Mapper = source[i].Mapper;
        // The name is set while the new def has no owner, so it is always accepted; duplicate
        // names in the source are then dropped by Add.
        item.Name = source[i].Name;
        this.Add(item);
      }
    }
  }
}
