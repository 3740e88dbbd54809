/*
 * Hands out 64-bit object ids for new objects by reserving blocks of numbers from one counter row
 * in the id table, then serving them one at a time from per-thread state. NewIdPreUpdate checks
 * whether the calling thread's block is used up. If it is, the method raises the counter in its
 * own transaction by the reserved count (at least one), reads the new value back, creates the row
 * on first use, and derives the block's bounds from that value. IdFromFields goes the other way:
 * it turns a stored key column back into an id, and a null column or -1 means no object.
 */
using System;
using System.Collections;
using System.Globalization;
using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.DataRepresentation;
using Eco.Persistence.ORMapping;
using Eco.Interfaces;
using Eco.Persistence.Configuration;
using Eco.Support;

namespace Eco.Persistence
{
  /// <summary>Standard EcoObjectSpace KeyMapper.
  /// <para>This KeyMapper reserves blocks of Int64 ids from a counter kept in the id table; the reserved range is kept per thread.</para>
  /// </summary>
  public class DefaultEcoInt64KeyMapper : DefaultEcoKeyMapperBase, IKeyMapper
  {
    /// <summary>
    /// Last id of the calling thread's current block. Starting it one below m_NextId marks the
    /// block as used up, so the first call fetches a block.
    /// </summary>
    private System.Threading.ThreadLocal<long> m_LastReservedId;
    private System.Threading.ThreadLocal<long> m_NextId;
    private ISingleColumnAttributemapping m_Int64Mapper;

    public DefaultEcoInt64KeyMapper()
    {
      // Values set here exist only for the constructing thread; other threads get theirs reset in
      // NewIdPreUpdate.
      this.m_LastReservedId = new System.Threading.ThreadLocal<long> { Value = -2 };
      this.m_NextId = new System.Threading.ThreadLocal<long> { Value = -1 };
    }

    protected override void InternalInitialize(SqlDatabaseConfig sqlDatabaseConfig, ArrayList keyMappers)
    {
      base.InternalInitialize(sqlDatabaseConfig, keyMappers);
      // All conversions between key columns and long values go through this mapping, so a
      // configuration without one fails at initialization rather than on the first id.
      this.m_Int64Mapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(long));
      if (m_Int64Mapper == null)
        throw new InvalidOperationException(PersistenceStringRes.sCantFindInt64Mapper);
    }

    public ISingleColumnAttributemapping Int64Mapper { get { return this.m_Int64Mapper; } }

    public static string Int64KeyMapperName = "Int64";

    protected override ISingleColumnAttributemapping KeyMapping
    {
      get { return this.Int64Mapper; }
    }

    public override ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
    {
      object vUnderlyingValue = keyFields[0].Value;
      if (vUnderlyingValue == null)
        return null;
      ISingleColumnAttributemapping ColMapper = this.GetKeyMapper(0);
      object vDotNetValue = ColMapper.ColumnToValue(vUnderlyingValue);

      // The cast requires the key mapping to yield a boxed long.
      long vidData = (long)vDotNetValue;

      if (vidData != INTERNALNULLKEY)
      {
        // A timestamp of int.MaxValue yields an id without a timestamp; any other value is kept on
        // the id.
        if (timeStamp != int.MaxValue)
          return new TimestampedDefaultId(vidData, classId, timeStamp);
        return new DefaultId(vidData, classId);
      }
      return null;
    }

    public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
    {
      if (db == null)
        throw new ArgumentNullException("db");
      if (oldId == null)
        throw new ArgumentNullException("oldId");

      // Threads other than the constructing one start with no values, and resetting them to -2 and
      // -1 forces a fresh block on their first call.
      if (!m_LastReservedId.IsValueCreated || !m_NextId.IsValueCreated)
      {
        m_LastReservedId.Value = -2;
        m_NextId.Value = -1;
      }

      if (this.m_NextId.Value > this.m_LastReservedId.Value)
      {
        // With no ReserveId calls pending, a block of one id is fetched.
        if (this.ReservedCount.Value <= 0)
          this.ReservedCount.Value = 1;
        db.StartTransaction();
        IQuery qs = db.GetQuery();
        IExecQuery ExQry = db.GetExecQuery();
        try
        {
          // The increment comes before the read in the same transaction, so the counter row always
          // holds the next unissued id.
          ExQry.AssignSqlText(string.Format(CultureInfo.InvariantCulture,"UPDATE {0} SET {1} = {2} + {3}",
            db.Config.QuoteName(this.EffectiveIdTableName()), 
            db.Config.QuoteName(DefaultEcoKeyMapperBase.IDCOLUMN_NAME),
            db.Config.QuoteName(DefaultEcoKeyMapperBase.IDCOLUMN_NAME),
            this.ReservedCount.Value));
          ExQry.ExecSql();
          qs.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1}",
            db.Config.QuoteName(DefaultEcoKeyMapperBase.IDCOLUMN_NAME),
            db.Config.QuoteName(this.EffectiveIdTableName())));
          bool Found = false;
          Int64 NextVal = -1;
          qs.Open();
          try
          {
            if (!qs.Eof)
            {
              IField vField = qs[0];
              NextVal = (Int64)Int64Mapper.ColumnToValue(vField.Value);
              Found = true;
            }
          }
          finally
          {
            qs.Close();
          }
          if (!Found)
          {
            // For an empty table the row is created as if the counter had started at 1. With a
            // count of 5 it stores 6, and this block is ids 1 to 5.
            NextVal = 1 + this.ReservedCount.Value;
            ExQry.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (PK, {1}) VALUES (0, {2})",
              db.Config.QuoteName(this.EffectiveIdTableName()),
              db.Config.QuoteName(DefaultEcoKeyMapperBase.IDCOLUMN_NAME),
              NextVal));
            ExQry.ExecSql();
          }
          db.Commit();
          // Example: a counter read as 105 after adding 5 gives ids 100 to 104, leaving 105 as the
          // next unissued value.
          this.m_NextId.Value = NextVal - this.ReservedCount.Value;
          this.m_LastReservedId.Value = this.m_NextId.Value + this.ReservedCount.Value - 1;
        }
        catch (Exception e)
        {
          // On any failure the counter change is rolled back and this thread's block is left as it
          // was, so the next call tries again.
          db.RollBack();
          throw new EcoCantGetNewObjectIdException(string.Format(CultureInfo.InvariantCulture,
            InterfacesStringRes.sCantGetID(e.GetType().ToString(), e.ToString()),e));
        }
        finally
        {
          db.ReleaseQuery(qs);
          db.ReleaseExecQuery(ExQry);
        }
      }
      // Pending reservations are cleared on every call, including calls served from an existing
      // block.
      this.ReservedCount.Value = 0;
      DefaultId vRetVal = new DefaultId(this.m_NextId.Value,oldId.ClassId);
      this.m_NextId.Value = this.m_NextId.Value + 1;
      return vRetVal;
    }
  }




}
