/*
 * Supplies the single-column key handling shared by the key mappers built on it. That covers the
 * name and layout of the id table that holds the id counter, a per-thread count of ids reserved
 * ahead of the next block fetch, and the conversion of ids to command parameters and where-clause
 * fragments through the subclass's KeyMapping. Ids are allocated before update, and the subclass
 * supplies the mapping and the conversion from fields back to ids.
 */
using System;
using System.Collections;
using System.Data;
using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.DataRepresentation;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Configuration;
using Eco.Support;
using System.Collections.Generic;

namespace Eco.Persistence
{
  /// <summary>
  /// This is a reference implementation of <see cref="IKeyMapper"/> and also another abstact class used by <see cref="DefaultEcoInt64KeyMapper"/> and other implementations of  <see cref="DefaultEcoKeyMapperBase"/>.
  /// </summary>
  public abstract class DefaultEcoKeyMapperBase : GenericKeyMapper
  {
    /// <summary>
    /// Created on first use by ReservedCount, with each thread seeing its own count.
    /// </summary>
    private System.Threading.ThreadLocal<int> m_ReservedCount;

    protected abstract ISingleColumnAttributemapping KeyMapping { get; }
    public abstract ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp);

    /// <summary>
    /// Always false, so a null id is written as a null parameter instead of INTERNALNULLKEY.
    /// </summary>
    public bool UseInternalNullKey
    {
      get { return false; }
    }

    protected static string IDTABLE_NAME = "<Prefix>_ID";
    protected static string IDCOLUMN_NAME = "BOLD_ID";
    protected static int INTERNALNULLKEY = -1;

    protected string EffectiveIdTableName()
    {
      // With system prefix SYS and tenant prefix T1_, the name is T1_SYS_ID. The tenant prefix is
      // prepended as given, with no separator added.
      string res = IDTABLE_NAME.Replace(@"<Prefix>", this.SqlDatabaseConfig.SystemTablePrefix);
      if (!string.IsNullOrEmpty(this.SqlDatabaseConfig.MultiTenantPrefix))
        res = this.SqlDatabaseConfig.MultiTenantPrefix + res;
      return res;
    }
    protected string InternalColumnType(int columnNum)
    {
      return this.KeyMapping.ColumnType(columnNum);
    }

    public void IdToParameters(ObjectId id, IDataParameter[] parameters)
    {
      object vIdVal;
      if (id != null)
        vIdVal = id.Key;
      else
        if (this.UseInternalNullKey)
          vIdVal = INTERNALNULLKEY;
        else
          vIdVal = null;
      // Only parameters[0] is filled, matching ColumnCount.
      this.GetKeyMapper(0).ValueToParameter(vIdVal, parameters[0]);
    }

    public int ColumnCount()
    {
      return 1;
    }

    protected System.Threading.ThreadLocal<int> ReservedCount
    {
      get
      {
        if (this.m_ReservedCount == null)
          this.m_ReservedCount = new System.Threading.ThreadLocal<int>();
        // Each thread's first read sets its count to zero explicitly, so IsValueCreated is true
        // from then on.
        if (!this.m_ReservedCount.IsValueCreated)
          this.m_ReservedCount.Value = 0;
        return this.m_ReservedCount;
      }
    }

    public void ReserveId()
    {
      // Raises the size of the block that the next fetch on this thread reserves; the Int64 mapper
      // resets the count after each id it hands out.
      this.ReservedCount.Value++;
    }

    public ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes, IdTranslationList translationList)
    {
      // Ids are never derived from attribute values here; callers always get null.
      return null;
    }

    public void InitializePSDescriptions(IDatabaseDefinition idb)
    {
      DatabaseDefinition db = idb as DatabaseDefinition;
      // Also thrown when idb is a definition of another type, since the cast then yields null.
      if (db == null)
        throw new ArgumentNullException("db");
      TableDefinition IdTable = db.EnsureTable(this.EffectiveIdTableName());
      // PK and the counter column share the key column type. The Int64 mapper inserts 0 into PK,
      // so the table holds a single row.
      ColumnDefinition vPK = IdTable.EnsureColumn("PK");
      vPK.SqlType = this.InternalColumnType(0);
      vPK.AllowNull=false;
      vPK.DefaultValue = string.Empty;

      ColumnDefinition vIdCol = IdTable.EnsureColumn(DefaultEcoKeyMapperBase.IDCOLUMN_NAME);
      vIdCol.SqlType = this.InternalColumnType(0);
      vIdCol.AllowNull = false;
      vIdCol.DefaultValue = string.Empty;

      // The primary key index is named after the effective table name, so tenant and system
      // prefixes carry over to it.
      IndexDefinition vPKIndex = new IndexDefinition(IdTable, "PK_" + this.EffectiveIdTableName());
      vPKIndex.Columns.Add(vPK);
      vPKIndex.IsPrimary = true;
      IdTable.Indices.Add(vPKIndex);
    }

    public void InitializeDatabase(IDatabase db)
    {
      // Default implementation will do nothing
    }


    public void InitializeDatabaseScript(IList<string> script)
    {
      // Default implementation will do nothing
    }

    public IdAllocationMode GetIdAllocationMode()
    {
      return IdAllocationMode.PreUpdate;
    }


    public string ColumnType(ArrayList KeyMappers, int columnNum)
    {
      return this.InternalColumnType(columnNum);
    }

    public void Initialize(SqlDatabaseConfig config, ArrayList keyMappers)
    {
      this.InternalInitialize(config, keyMappers);
    }

    public override string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, System.Collections.Generic.IList<string> idColumns, string idPrefix)
    {
      return this.InternalIdListToWhereFragment(idList, parameterized, idColumns, this.KeyMapping, idPrefix);
    }
  }
}
