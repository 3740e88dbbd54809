/*
 * Models the schema side of an OR mapping, where a database owns tables and a table owns columns,
 * indices and foreign keys. The database, table and column constructors register each new object
 * with its owner's collection. A name already present therefore makes the Dictionary.Add in the
 * table or column collection throw. Index and foreign key definitions are not registered by their
 * constructors, so callers add them. Get methods create a missing table or column only when the
 * database allows implicit definitions, while Ensure methods always create it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using Eco.Persistence.Connection;
using Eco.Persistence.Configuration;
using Eco.Collections;

namespace Eco.Persistence.ORMapping
{
  public sealed class DatabaseDefinition : NamedDefinition, IDatabaseDefinition
  {
    /// <summary>
    /// A null name is stored as the empty string. Registration in mapping.Databases comes last,
    /// after the name and mapping are set.
    /// </summary>
    public DatabaseDefinition(ORMappingDefinition mapping, string name)
    {
      if (mapping == null)
        throw new ArgumentNullException("mapping");
      if (name == null)
        Name = string.Empty;
      else
        Name = name;
      m_Mapping = mapping;
      mapping.Databases.Add(this);
    }

    TableCollection m_Tables = new TableCollection();

    /// <summary>
    /// Returns null for an unknown table unless AllowImplicitDefinitions is set; in that case a new
    /// table is created and added to Tables.
    /// </summary>
    public TableDefinition GetTable(string tableName)
    {
      TableDefinition result = Tables[tableName];
      if (result == null && AllowImplicitDefinitions)
        result = new TableDefinition(this, tableName);
      return result;
    }

    public TableDefinition EnsureTable(string tableName)
    {
      TableDefinition result = Tables[tableName];
      if (result == null)
        result = new TableDefinition(this, tableName);
      return result;
    }

    public TableCollection Tables
    {
      get { return m_Tables; }
    }

    ORMappingDefinition m_Mapping;
    /// <summary>
    /// Changes only the back reference; the database stays in the Databases collection its
    /// constructor added it to.
    /// </summary>
    internal void SetMapping(ORMappingDefinition mapping)
    {
      m_Mapping = mapping;
    }

    public ORMappingDefinition Mapping
    {
      get { return m_Mapping; }
    }

    /// <summary>
    /// False unless set, so by default GetTable and TableDefinition.GetColumn return null for
    /// unknown names.
    /// </summary>
    bool m_AllowImplicitDefinitions;
    public bool AllowImplicitDefinitions
    {
      get { return m_AllowImplicitDefinitions; }
      set { m_AllowImplicitDefinitions = value; }
    }

  }

  public sealed class TableCollection : Eco.Collections.CollectionBase
  {
    /// <summary>
    /// Name lookups go through this dictionary, which uses the default case-sensitive ordinal
    /// comparer. Order and the int indexer use InternalList.
    /// </summary>
    private Dictionary<string, TableDefinition> tables = new Dictionary<string, TableDefinition>();
    public void Add(TableDefinition value)
    {
      if (value == null)
        throw new ArgumentNullException("value");
      // The dictionary is written first, so a null or duplicate name throws before the list
      // changes, which keeps the two in step.
      tables.Add(value.Name, value);
      InternalList.Add(value);
    }

    public TableDefinition this[int index]
    {
      get { return InternalList[index] as TableDefinition; }
      // Replaces the entry in the list only; the name dictionary still maps each name to the table
      // added under it.
      set { InternalList[index] = value; }
    }

    public TableDefinition this[string name]
    {
      get
      {
        TableDefinition result = null;
        // An unknown name yields null rather than an exception.
        tables.TryGetValue(name, out result);
        return result;
      }
    }
  }

  public sealed class TableDefinition : NamedDefinition
  {
    public TableDefinition(DatabaseDefinition db, string tableName)
    {
      if (db == null)
        throw new ArgumentNullException("db");
      m_Database = db;
      Name = tableName;
      // Because the table registers itself, a second table with the same name in this database
      // throws from TableCollection.Add.
      db.Tables.Add(this);
    }

    public ColumnDefinition GetColumn(string columnName)
    {
      ColumnDefinition result = Columns[columnName];
      if (result == null && Database.AllowImplicitDefinitions)
        result = new ColumnDefinition(this, columnName);
      return result;
    }

    public ColumnDefinition EnsureColumn(string columnName)
    {
      ColumnDefinition result = Columns[columnName];
      if (result == null)
        result = new ColumnDefinition(this, columnName);
      return result;
    }

    ColumnCollection m_Columns = new ColumnCollection();

    public ColumnCollection Columns
    {
      get { return m_Columns; }
    }

    IndexCollection m_Indices = new IndexCollection();
    public IndexCollection Indices
    {
      get { return m_Indices; }
    }

    ForeignKeyCollection m_ForeignKeys = new ForeignKeyCollection();
    public ForeignKeyCollection ForeignKeys
    {
      get { return m_ForeignKeys; }
    }


    DatabaseDefinition m_Database;

    public DatabaseDefinition Database
    {
      get { return m_Database; }
    }

    public string SqlName
    {
      get { return Name; }
    }

    /// <summary>
    /// Scans the indices in order and the first one with IsPrimary decides; PrimaryKeyIndex returns
    /// that same index, or null when there is none.
    /// </summary>
    public bool HasPrimaryKeyIndex
    {
      get
      {
        foreach (IndexDefinition indexDef in Indices)
          if (indexDef.IsPrimary)
            return true;
        return false;
      }
    }

    public IndexDefinition PrimaryKeyIndex
    {
      get
      {
        foreach (IndexDefinition indexDef in Indices)
          if (indexDef.IsPrimary)
            return indexDef;
        return null;
      }
    }
  }

  /// <summary>
  /// Works like TableCollection: a case-sensitive dictionary serves name lookups, InternalList
  /// keeps the order, and Add throws on a null or duplicate name.
  /// </summary>
  public sealed class ColumnCollection : Eco.Collections.CollectionBase
  {
    private Dictionary<string, ColumnDefinition> columns = new Dictionary<string, ColumnDefinition>();

    public void Add(ColumnDefinition value)
    {
      if (value == null)
        throw new ArgumentNullException("value");
      columns.Add(value.Name, value);
      InternalList.Add(value);
    }

    public ColumnDefinition this[int index]
    {
      get { return InternalList[index] as ColumnDefinition; }
      set { InternalList[index] = value; }
    }

    public ColumnDefinition this[string name]
    {
      get
      {
        ColumnDefinition result = null;
        columns.TryGetValue(name, out result);
        return result;
      }
    }

    /// <summary>
    /// Joins column names with commas, with no spaces or quoting. For example, columns "A" and "B"
    /// give "A,B", and no columns give an empty string.
    /// </summary>
    public string CommaList()
    {
      StringBuilder result = new StringBuilder();
      foreach (ColumnDefinition col in this)
      {
        if (result.Length > 0)
          result.Append(",");
        result.Append(col.Name);
      }
      return result.ToString();
    }
  }

  public sealed class ColumnDefinition : NamedDefinition
  {
    /// <summary>
    /// Null until SetUnquotedName runs, which ColumnTypeFixer calls only when it has a config.
    /// </summary>
    string m_UnqoutedName;
    public string UnquotedName
    {
      get { return m_UnqoutedName; }
    }

    internal void SetUnquotedName(string value)
    {
      m_UnqoutedName = value;
      // ParamName is rebuilt from the unquoted name, replacing the one the constructor built from
      // the raw name. For example, "Order Date" gives "Order_Date".
      m_ParamName = value.Replace(" ", "_");
    }

    string m_SqlType;
    public string SqlType
    {
      get { return m_SqlType; }
      set { m_SqlType = value; }
    }

    /// <summary>
    /// When true, ColumnTypeFixer leaves SqlType as it is, even when it is empty.
    /// </summary>
    bool m_TypeIsExplicit;
    public bool TypeIsExplicit
    {
      get { return m_TypeIsExplicit; }
      set { m_TypeIsExplicit = value; }
    }

    string m_ParamName;
    public string ParamName
    {
      get { return m_ParamName; }
    }


    string m_DefaultValue;
    public string DefaultValue
    {
      get { return m_DefaultValue; }
      set { m_DefaultValue = value; }
    }

    /// <summary>
    /// ColumnTypeFixer sets this to false for every key column.
    /// </summary>
    bool m_AllowNull;
    public bool AllowNull
    {
      get { return m_AllowNull; }
      set { m_AllowNull = value; }
    }

    int m_Length;
    public int Length
    {
      get { return m_Length; }
      set { m_Length = value; }
    }

    int m_Scale;
    public int Scale
    {
      get { return m_Scale; }
      set { m_Scale = value; }
    }

    int m_Precision;
    public int Precision
    {
      get { return m_Precision; }
      set { m_Precision = value; }
    }

    TableDefinition m_Table;
    public TableDefinition Table
    {
      get { return m_Table; }
    }

    public ColumnDefinition(TableDefinition table, string columnName)
    {
      if (table == null)
        throw new ArgumentNullException("table");
      m_Table = table;
      Name = columnName;
      // columnName must not be null, since Replace is called on it.
      m_ParamName = columnName.Replace(" ", "_");
      table.Columns.Add(this);
    }

    public string SqlName
    {
      get { return Name; }
    }
  }

  /// <summary>
  /// A plain ordered list with no name lookup and no duplicate check.
  /// </summary>
  public sealed class IndexCollection : Eco.Collections.CollectionBase
  {
    public void Add(IndexDefinition value)
    {
      InternalList.Add(value);
    }

    public IndexDefinition this[int index]
    {
      get { return InternalList[index] as IndexDefinition; }
    }
  }
  /// <summary>
  /// Foreign keys are held in the name-hashed base collection and looked up with GetByName.
  /// </summary>
  public sealed class ForeignKeyCollection : Eco.Collections.HashBase
  {
    public void Add(ForeignKeyDefinition value)
    {
      InternalAdd(value);
    }

    public ForeignKeyDefinition this[string name]
    {
      get
      {
        return GetByName(name) as ForeignKeyDefinition;
      }
    }
  }
  /// <summary>
  /// The constructor does not add the index to table.Indices, and HasPrimaryKeyIndex sees only
  /// indices added to that collection.
  /// </summary>
  public sealed class IndexDefinition : NamedDefinition
  {
    TableDefinition m_Table;
    bool m_IsPrimary;
    bool m_IsUnique;
    bool m_IsDescending;
    bool m_IsCaseInsensitive;
    /// <summary>
    /// The index has its own ColumnCollection, so adding a column here changes neither the column's
    /// Table nor the table's Columns.
    /// </summary>
    ColumnCollection m_Columns = new ColumnCollection();

    public IndexDefinition(TableDefinition table, string name)
    {
      m_Table = table;
      Name = name;
    }

    public TableDefinition Table
    {
      get { return m_Table; }
    }

    public ColumnCollection Columns
    {
      get { return m_Columns; }
    }

    public bool IsPrimary
    {
      get
      {
        return m_IsPrimary;
      }
      set
      {
        m_IsPrimary = value;
      }
    }

    public bool IsUnique
    {
      get
      {
        return m_IsUnique;
      }
      set
      {
        m_IsUnique = value;
      }
    }

    public bool IsDescending
    {
      get
      {
        return m_IsDescending;
      }
      set
      {
        m_IsDescending = value;
      }
    }

    public bool IsCaseInsensitive
    {
      get
      {
        return m_IsCaseInsensitive;
      }
      set
      {
        m_IsCaseInsensitive = value;
      }
    }
    public bool IsFilteredOnNotNull { get; set; }
  }
  public sealed class ForeignKeyDefinition : NamedDefinition
  {
    TableDefinition m_Table;
    ColumnCollection m_Columns = new ColumnCollection();
    ColumnCollection m_ForeignColumns = new ColumnCollection();


    public ForeignKeyDefinition(TableDefinition table, string name)
    {
      m_Table = table;
      // The stored name is CleanName(name), not the name as passed in.
      Name = CleanName(name);
    }

    public ColumnCollection OwnColumns
    {
      get { return m_Columns; }
    }

    public TableDefinition Table
    {
      get { return m_Table; }
    }

    public ColumnCollection ForeignColumns
    {
      get { return m_ForeignColumns; }
    }
  }
}
