/*
 * Hands out integer object ids in blocks taken from a one-row counter table, and converts ids to
 * and from the single key column. NewIdPreUpdate serves ids from the in-memory range m_NextId to
 * m_LastReservedId. When that range is used up, it raises the stored counter by the count gathered
 * through ReserveId, in one transaction, and takes the new block. Initialize must run first,
 * because it sets the Int32 mapper that column types, reads and where fragments all use.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using Eco.Exceptions;
using Eco.Interfaces;
using Eco.Services;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.UmlRt;
using Eco.DataRepresentation;

namespace Eco.Persistence
{
	/// <summary>
	/// Standard IKeyMapper used by the framework to generate sequential numbers as pKeys. Fixed with respect to versioning
	/// and akativator.
	/// </summary>
	public class DefaultEcoIdMapper : GenericKeyMapper, IKeyMapper
	{
		/// <summary>
		/// Tablename and Column name for reserved id.
		/// </summary>
		private static string IDTABLE_NAME = "<Prefix>_ID";
		private static string IDCOLUMN_NAME = "BOLD_ID";
		/// <summary>
		/// The mapper´s name.
		/// </summary>
		public static string DefaultKeyMapperName = "DefaultEcoIdMapper";
		/// <summary>
		/// Counts the ids requested through ReserveId since the last NewIdPreUpdate, and sets the
		/// size of the next block fetched.
		/// </summary>
		private int m_ReservedCount;
		private int m_LastReservedId;
		private int m_NextId;
		// Internal representation of a null key.
		private static int INTERNALNULLKEY = -1;
		private ISingleColumnAttributemapping m_Int32Mapper;
		public DefaultEcoIdMapper() : base()
		{
			// Starting with the next id above the last reserved id makes the first NewIdPreUpdate
			// fetch a block.
			m_LastReservedId = -2;
			m_NextId = -1;
		}
		public bool UseInternalNullKey
		{
			get
			{
				return false;
			}
		}
		private string EffectiveIdTableName()
		{
			// The prefix token is replaced by the configured system table prefix, so the counter
			// table name follows the configuration.
			string name = IDTABLE_NAME.Replace("<Prefix>", SqlDatabaseConfig.SystemTablePrefix);
			return name;
		}
		private string InternalColumnType(int columnNum)
		{
			return m_Int32Mapper.ColumnType(columnNum);
		}
		public void IdToParameters(ObjectId id, IDataParameter[] parameters)
		{
			object value;
			if (id != null)
				value = id.Key;
			else if (UseInternalNullKey)
				value = INTERNALNULLKEY;
			else
				value = null;
			GetKeyMapper(0).ValueToParameter(value, parameters[0]);
		}
		public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
		{
			IField f = keyFields[0];  
			if (f.IsNull)	
				return null;
			else
			{
				object res = GetKeyMapper(0).ColumnToValue(f.Value);
				// The mapped value is unboxed as int, and a stored -1 maps back to a null id; any
				// timestamp other than Int32.MaxValue gives a timestamped id.
				int id = (int)res;
				if (id == INTERNALNULLKEY)
					return null;
				else if (timeStamp != Int32.MaxValue)
					return new TimestampedDefaultId(id, classId, timeStamp);
				else
					return new DefaultId(id, classId);
			}
		}
		public int ColumnCount()
		{
			return(1);
		}
		public void ReserveId()
		{
			m_ReservedCount++;
		}
		public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
		{
			if (db == null)
				throw new System.ArgumentNullException("db");
			if (oldId == null)
				throw new System.ArgumentNullException("oldId");

			if (m_NextId > m_LastReservedId)
			{
				// A call with no prior ReserveId still fetches a block of one.
				if (m_ReservedCount <= 0)
					m_ReservedCount = 1;
				db.StartTransaction();
				IQuery query = db.GetQuery();
				IExecQuery execQuery = db.GetExecQuery();
				try 
				{
					// Raising the counter before reading it, inside one transaction, gives this
					// mapper the block that ends at the new value.
					execQuery.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {2} + {3}", db.Config.QuoteName(EffectiveIdTableName()), db.Config.QuoteName(IDCOLUMN_NAME), db.Config.QuoteName(IDCOLUMN_NAME), m_ReservedCount));
					execQuery.ExecSql();
					query.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1}", db.Config.QuoteName(IDCOLUMN_NAME), db.Config.QuoteName(EffectiveIdTableName())));
					bool emptyTable = false;
					int nextId = -1;
					query.Open();
					try 
					{
						if (!query.Eof) 
						{
							IField f = query[0];				
							object res = m_Int32Mapper.ColumnToValue(f.Value);
							nextId = (int)res;				
							// Set when a row is found, so the insert below runs only when the
							// counter table has no row yet.
							emptyTable = true;
						} 	// if (!query.Eof) 
					}
					finally
					{
						query.Close();
					}
					if (!emptyTable)
					{
						// With no row, the counter starts as if it had held 1: for a count of 3 it
						// stores 4, and the block is 1 to 3.
						nextId = 1 + m_ReservedCount;
						execQuery.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} ({1}) VALUES ({2})", db.Config.QuoteName(EffectiveIdTableName()), db.Config.QuoteName(IDCOLUMN_NAME), nextId));
						execQuery.ExecSql();
					}
					db.Commit();
					// Example: the counter raised from 7 to 10 with a count of 3 gives m_NextId 7
					// and m_LastReservedId 9, so ids 7, 8 and 9 are handed out before the next
					// fetch.
					m_NextId = nextId-m_ReservedCount;
					// With a count of 1 the block holds this id only, so the next call fetches
					// again and each id costs a round trip.
					m_LastReservedId = m_NextId + m_ReservedCount - 1;
				} 
				catch (Exception e) 
				{
					// On any failure the transaction is rolled back, the in-memory range is left
					// as it was, and the error is rethrown as EcoCantGetNewObjectIdException.
					db.RollBack();
					throw new EcoCantGetNewObjectIdException(string.Format(CultureInfo.InvariantCulture, InterfacesStringRes.sCantGetID(e.GetType().ToString(), e.ToString()), e));
				}
				finally
				{
					db.ReleaseQuery(query);
					db.ReleaseExecQuery(execQuery);
				}
			} 	// if (m_nextId>m_LastReservedId)
			// Reservations made while ids remain in the current block are dropped here and do not
			// enlarge the next fetch.
			m_ReservedCount = 0;
			ObjectId result = new DefaultId(m_NextId, oldId.ClassId);
			m_NextId++;
			return result;
		}
		public ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes, IdTranslationList translationList)
		{
			return null;
		}
		public void InitializePSDescriptions(DatabaseDefinition db)
		{
			if(db == null)
				throw new System.ArgumentNullException("db");
			
			// Declares the counter table with one non-null column whose type comes from the Int32
			// mapper.
			TableDefinition table = db.EnsureTable(EffectiveIdTableName());
			ColumnDefinition column = table.EnsureColumn(IDCOLUMN_NAME);
			column.SqlType = InternalColumnType(0);
			column.AllowNull = false;
			column.DefaultValue = String.Empty;
		}
		public void InitializeDatabase(IDatabase db) 
		{
		}
		public void InitializeDatabaseScript(StringCollection script)
		{
		}
		public IdAllocationMode GetIdAllocationMode()
		{
			return IdAllocationMode.PreUpdate;
		}
		public string ColumnType(ArrayList KeyMappers, int columnNum)
		{
			return InternalColumnType(columnNum);
		}
		public void Initialize(SqlDatabaseConfig config, ArrayList keyMappers)
		{
			InternalInitialize(config, keyMappers);
			m_Int32Mapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(Int32));
		}		
		public override string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns, string idPrefix)
		{
			return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_Int32Mapper, idPrefix);
		}
	}
}
