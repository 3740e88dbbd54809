using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading;
using Eco.DataRepresentation;
using Eco.Exceptions;
using Eco.Interfaces;
using Eco.Persistence.Configuration;
using Eco.Support;
using Eco.Persistence.Connection;

namespace Eco.Persistence
{
	/// <summary>
	/// Describes a database column.
	/// </summary>
	public class ColumnDescription
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnDescription"/> class.
		/// </summary>
		/// <param name="columnName">Name of the column.</param>
		/// <param name="columnType">Type of the column.</param>
		/// <param name="allowNull">if set to <c>true</c> [allow null].</param>
		/// <param name="defaultDbValue">The default database value.</param>
		public ColumnDescription(string columnName, string columnType, bool allowNull, string defaultDbValue)
		{
			ColumnName = columnName;
			ColumnType = columnType;
			AllowNull = allowNull;
			DefaultDBValue = defaultDbValue;
		}

		/// <summary>
		/// Gets the name of the column.
		/// </summary>
		/// <value>The name of the column.</value>
		public string ColumnName{ get; private set;}
		/// <summary>
		/// Gets the type of the column.
		/// </summary>
		/// <value>The type of the column.</value>
		public string ColumnType{ get; private set;}
		/// <summary>
		/// Gets a value indicating whether [allow null].
		/// </summary>
		/// <value><c>true</c> if [allow null]; otherwise, <c>false</c>.</value>
		public bool AllowNull{ get; private set;}

		/// <summary>
		/// Gets the default database value.
		/// </summary>
		/// <value>The default database value.</value>
		public string DefaultDBValue{ get; private set;}
	}

	/// <summary>
	/// An AttributeKeyMapper is used when a set of member-attributes have been marked as a key to the table.
	/// </summary>
	public class AttributeKeyMapper : GenericKeyMapper, IKeyMapper
	{
		///<inheritdoc />
		public void IdToParameters(ObjectId id,IDataParameter[] parameters)
		{
			// A null id writes null into every key parameter. Parameter slots left null are
			// skipped, in this branch and in the ones below.
			if (id == null) 
			{
				for (int curFieldNo=0; curFieldNo < this.KeyMappers.Count; curFieldNo++)
					if(parameters[curFieldNo] != null)
						GetKeyMapper(curFieldNo).ValueToParameter(null, parameters[curFieldNo]);
				return;
			}
			if (KeyMappers.Count == 1) 
			{
				if (parameters[0] != null)
				{
					GetKeyMapper(0).ValueToParameter(id.Key, parameters[0]);
				}
			} 
			else 
			{
				// A multi-column key is stored as a ContentEqualArray with one item per key
				// mapper, in column order.
				ContentEqualArray oidarray = (id.Key as ContentEqualArray);
				for (int curFieldNo=0; curFieldNo < KeyMappers.Count; curFieldNo++)
					if(parameters[curFieldNo] != null)
						GetKeyMapper(curFieldNo).ValueToParameter(oidarray.GetItem(curFieldNo), parameters[curFieldNo]);
			}
		}

		private object GetFieldValue(int fieldno,IField[] keyFields)
		{
			object o = keyFields[fieldno].Value;
			if (o == null)
				return null;
			return GetKeyMapper(fieldno).ColumnToValue(o);
		}

		///<inheritdoc />
		public ObjectId IdFromFields(IField[] keyFields, ArrayList /*of IKeyMapper*/ keyMappers, int classId, int timeStamp)
		{
			object idvalue;
			if (KeyMappers.Count == 1) 
				idvalue = GetFieldValue(0,keyFields);
			else 
			{
				// If any key column is null the whole id is treated as absent, even when other
				// columns hold values.
				ContentEqualArray eo = new ContentEqualArray(KeyMappers.Count);
				for (int curFieldNo=0; curFieldNo < KeyMappers.Count; curFieldNo++)
				{
					idvalue = GetFieldValue(curFieldNo,keyFields);
					if (idvalue == null)
					{
						eo = null;
						break;
					}
					else
						eo.SetItem(curFieldNo, idvalue);
				}
				idvalue = eo;
			}
			if (idvalue == null)
				return null;
			else
			{
				// Int32.MaxValue as timestamp means "current version", so a plain id is built. Any
				// other value produces a timestamped id.
				if (timeStamp == Int32.MaxValue)
					return new DefaultId(idvalue, classId);
				else
					return new TimestampedDefaultId(idvalue, classId, timeStamp);
			}
		}

#region LEGACY
		///<inheritdoc />
		public int ColumnCount()
		{
			return KeyMappers.Count;
		}

		///<inheritdoc />
		public void ReserveId()
		{
		}
#endregion LEGACY

		///<inheritdoc />
		public ObjectId	NewIdPreUpdate(IDatabase db,ObjectId oldId)
		{
			return null;
		}

		/// <summary>
		/// A single association end contributes its target's key, or its order number when the
		/// column is an order column. Ids are translated first so that targets created in the same
		/// update use their final keys.
		/// </summary>
		private object GetMemberValue(object member,IdTranslationList translationList,bool isOrderColumn)
		{
			SingleAssociationEnd sae=member as SingleAssociationEnd;
			if (sae != null)
				if (sae.Id != null)
				{
					ObjectId id=translationList.TranslateToNewId(sae.Id);
					// Internal (not yet stored) ids cannot become part of a key, so the update is
					// refused.
					if (!id.IsStorable)
						throw new EcoException(InterfacesStringRes.sInternalIdEncountered);
					if (isOrderColumn)
						return sae.OrderNo;
					else
						return id.Key;
				}
				else
					return null;
			else
				return member;
		}

		///<inheritdoc />
		public ObjectId	NewIdFromAttributes(ObjectContents objContents,ArrayList memberIndexes,IdTranslationList translationList)
		{
			if (memberIndexes == null) 
				throw new ArgumentNullException("memberIndexes"); 
			if (objContents == null) 
				throw new ArgumentNullException("objContents");
			
			if (memberIndexes.Count == 1) 
			{
				MemberIndexColumnIndex mici=memberIndexes[0] as MemberIndexColumnIndex;
				// Every key attribute must be assigned before the object can receive an id.
				if (!objContents.IsMemberAssigned(mici.MemberIndex))
					throw new InvalidOperationException(InterfacesStringRes.sKeyAttributeHasNoValue);
				return new DefaultId(GetMemberValue(objContents.GetMember(mici.MemberIndex),translationList,mici.IsOrderColumn), objContents.ObjectId.ClassId);
			}
			else 
			{
				ContentEqualArray ceArr = new ContentEqualArray(memberIndexes.Count);
				for (int curFieldNo = 0; curFieldNo < memberIndexes.Count; curFieldNo++) 
				{
					MemberIndexColumnIndex mici=memberIndexes[curFieldNo] as MemberIndexColumnIndex;
					if (!objContents.IsMemberAssigned(mici.MemberIndex))
						throw new InvalidOperationException(InterfacesStringRes.sKeyAttributeHasNoValue);
					ceArr.SetItem(curFieldNo, GetMemberValue(objContents.GetMember(mici.MemberIndex),translationList,mici.IsOrderColumn));
				}
				return new DefaultId(ceArr, objContents.ObjectId.ClassId);
			}
		}

		/// <inheritdoc />
		public void InitializePSDescriptions(IDatabaseDefinition db)
		{
		}

		/// <inheritdoc />
		public void InitializeDatabase(IDatabase db)
		{
		}

		/// <inheritdoc />
		public void InitializeDatabaseScript(IList<string> script)
		{
		}

		/// <inheritdoc />
		public IdAllocationMode GetIdAllocationMode()
		{
			return IdAllocationMode.FromAttributes;
		}

		/// <inheritdoc />
		public string ColumnType(ArrayList keyMappers,int columnNum)
		{
			if (keyMappers == null)
				throw new ArgumentNullException("keyMappers");
			return (keyMappers[columnNum] as ISingleColumnAttributemapping).ColumnType(-1);
		}

		/// <inheritdoc />
		public void Initialize(SqlDatabaseConfig config, ArrayList keyMappers)
		{
			InternalInitialize(config, keyMappers);
		}

		private string GetParamStr(ObjectId id, int idIndex, int fieldIndex, bool useParams, IParameterized parameterized, string idPrefix)
	    {
		    object keyValue = id.Key;
		    object dbKeyValue = null;
		    if (KeyMappers.Count > 1)
		    {
			    var keyArray = keyValue as ContentEqualArray;
			    dbKeyValue = keyArray.GetItem(fieldIndex);
		    }
		    else
			    dbKeyValue = keyValue;
		    // Int keys are inlined as literals and string keys as quoted literals only when the
		    // list is too long for parameters. Other key types always become parameters.
		    if ((!useParams) && (dbKeyValue is int))
			    return GetKeyMapper(fieldIndex).DefaultDbValue(dbKeyValue.ToString(), SqlDatabaseConfig);


		    if ((!useParams) && (dbKeyValue is string))
			    return SqlDatabaseConfig.ForcedMakeStringLiteral(dbKeyValue.ToString());
		    // Parameter names are numbered row-major over ids and columns, starting at 1. With 2
		    // key columns, id 3 and field 1 give ID8.
		    string paramname = string.Format("{0}ID{1}", idPrefix,(KeyMappers.Count * idIndex + fieldIndex + 1).ToString(CultureInfo.InvariantCulture));
		    if (parameterized != null)
		    {
			    IDataParameter dataParam = parameterized.ParamByName(paramname);
			    GetKeyMapper(fieldIndex).ValueToParameter(dbKeyValue, dataParam);
		    }
		    return ":" + paramname;
	    }

		///<inheritdoc />
	    public override string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, IList<string> idColumns, string idPrefix)
		{
			if (idList == null)
				throw new ArgumentNullException("idList");
			if (idColumns == null)
				throw new ArgumentNullException("idColumns");
			bool useParams = false;
			// Parameters are used only while the total count, ids times key columns, stays within
			// MaxParamsInIdList. For example, 50 ids with 3 columns need 150 parameters.
			if ((idList.Count * KeyMappers.Count) <= SqlDatabaseConfig.MaxParamsInIdList)
				useParams = true;
		    if (KeyMappers.Count == 1)
		    {
			    string fragment = idColumns[0];
			    if (idList.Count == 1)
			    {
				    // Here the single id takes index 0, giving name ID1.
				    fragment += " = " + GetParamStr(idList.Any, 0, 0, useParams, parameterized, idPrefix);
			    }
			    else
			    {
				    var idTest = new List<string>();
				    int idIndex = 0;
				    foreach (ObjectId id in idList)
				    {
					    idTest.Add(GetParamStr(id, idIndex, 0, useParams, parameterized, idPrefix));
					    idIndex++;
				    }

				    fragment += EcoSupport.SeparateStringCollection(idTest, ", ", " IN (", ")");
			    }

				return fragment;
			}

		    // For composite keys each id becomes (c1 = v1 AND c2 = v2), and the ids are ORed
		    // inside outer parentheses.
		    var sb = new StringBuilder();
			var idteller = 0;
			sb.Append("(");
			foreach (ObjectId id in idList)
			{
			  if (idteller > 0)
			    sb.Append(" OR ");
				sb.Append("(");
			  for (var fieldteller = 0; fieldteller < KeyMappers.Count; fieldteller++)
			  {
			      if(fieldteller > 0)
				  sb.Append(" AND ");
			    sb.Append(idColumns[fieldteller]);
			    sb.Append(" = ");
			    sb.Append(GetParamStr(id, idteller, fieldteller, useParams, parameterized, idPrefix));
			  }
				sb.Append(")");
			  idteller++;
			}
			sb.Append(")");
			return sb.ToString();
		}
	}

	/// <summary>
	/// A Guid based Id-mapper
	/// </summary>
	public class GuidKeyMapper : GenericKeyMapper, IKeyMapper 
	{
		private ISingleColumnAttributemapping m_GuidMapper;

		private string InternalColumnType(int columnNum)
		{
			return m_GuidMapper.ColumnType(columnNum);
		}

		/// <inheritdoc />
		public void IdToParameters(ObjectId id, IDataParameter[] parameters)
		{
			object value;
			if (id != null) 
				value = id.Key;
			else 
				value = null;
			(KeyMappers[0] as ISingleColumnAttributemapping).ValueToParameter(value, parameters[0]);
		}

		/// <inheritdoc />
		public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
		{
			object val = keyFields[0].Value;
			if (val == null)
				return null;
			object value = (KeyMappers[0] as ISingleColumnAttributemapping).ColumnToValue(val);
			if (timeStamp == Int32.MaxValue)
				return new DefaultId(value, classId);
			else
				return new TimestampedDefaultId(value, classId, timeStamp);
		}

		/// <inheritdoc />
		public int ColumnCount()
		{
			return 1;
		}

		/// <inheritdoc />
		public void ReserveId()
		{
			//nop						 
		}

		/// <inheritdoc />
		public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
		{
			if (oldId == null)
				throw new ArgumentNullException("oldId");
			// An id that already carries a Guid key is kept as it is. Any other id receives a
			// fresh Guid of the same class.
			if (oldId.Key is Guid)
				return oldId;
			Guid key = Guid.NewGuid();
			return new DefaultId(key, oldId.ClassId);
		}
		/// <inheritdoc />
		public ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes, IdTranslationList translationList)
		{
			return null;
		}

		/// <inheritdoc />
		public void InitializePSDescriptions(IDatabaseDefinition db)
		{
		}

		/// <inheritdoc />
		public void InitializeDatabase(IDatabase db)
		{
		}

		/// <inheritdoc />
		public void InitializeDatabaseScript(IList<string> script)
		{
		}

		/// <inheritdoc />
		public IdAllocationMode GetIdAllocationMode()
		{
			return IdAllocationMode.PreUpdate;
		}

		/// <inheritdoc />
		public string ColumnType(ArrayList KeyMappers, int columnNum)
		{
			return InternalColumnType(columnNum);
		}

		/// <inheritdoc />
		public void Initialize(SqlDatabaseConfig config, ArrayList keyMappers)
		{
			InternalInitialize(config, keyMappers);
			// Guid ids always convert through the Guid type mapper, whatever the configured key
			// mapper list holds.
			m_GuidMapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(Guid));
		}

		///<inheritdoc />
		public override string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, IList<string> idColumns, string idPrefix)
		{
			return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_GuidMapper, idPrefix);
		}
	}

	/// <summary>
	/// DefaultEcoIdMapper uses int for key
	/// </summary>
	public class DefaultEcoIdMapper : DefaultEcoKeyMapperBase, IKeyMapper
	{
	    ThreadLocal<int> m_LastReservedId;
		ThreadLocal<int> m_NextId;

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultEcoIdMapper"/> class.
		/// </summary>
		public DefaultEcoIdMapper()
			: base()
		{
			m_LastReservedId = new ThreadLocal<int>{Value = -2};
			m_NextId = new ThreadLocal<int>{Value = -1};
		}

		/// <inheritdoc />
		protected override ISingleColumnAttributemapping KeyMapping
		{
			get
			{
				return Int32Mapper;
			}
		}
		/// <inheritdoc />
		public override ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
		{
			object val = keyFields[0].Value;
			if (val == null)
				return null;
			object value = GetKeyMapper(0).ColumnToValue(val);
			int i = (int)value;
			// The reserved internal null key reads back as a missing object, just like a database
			// NULL.
			if (i == INTERNALNULLKEY)
				return null;

			if (timeStamp == Int32.MaxValue)
				return new DefaultId(value, classId);
			else
				return new TimestampedDefaultId(value, classId, timeStamp);
		}

		/// <inheritdoc />
		public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
		{
			if (db == null)
				throw new ArgumentNullException("db");
			if (oldId == null)
				throw new ArgumentNullException("oldId");

			// ThreadLocal values set in the constructor exist only on the constructing thread, so
			// any other thread starts from the -2/-1 sentinels here. With these values m_NextId
			// exceeds m_LastReservedId and forces a fresh reservation.
			if (!m_LastReservedId.IsValueCreated || !m_NextId.IsValueCreated) //if we are using same instance of mapper in different threads; we need to reinitailize values that are default
			{
				m_LastReservedId.Value = -2;
				m_NextId.Value = -1;
			}

			// A new block is fetched whenever the current one is used up, sized by the requested
			// reservation and never smaller than one id. Otherwise ids keep coming from the
			// thread's current block.
			if (m_NextId.Value > m_LastReservedId.Value)
			{
				if (ReservedCount.Value <= 0)
					ReservedCount.Value = 1;
				// A transaction the caller already owns is left open, and only one started here is
				// committed or rolled back.
				bool transaction = db.InTransaction;
				if (!transaction)
					db.StartTransaction();

				IQuery queryIdTable = db.GetQuery();
				IExecQuery execIdTable = db.GetExecQuery();
				try
				{
					// Reserves a block of ReservedCount ids by advancing the shared counter first,
					// so a concurrent caller that updates after this one reads a higher value and
					// the two blocks never overlap.
					execIdTable.AssignSqlText(
						string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {2} + {3}", db.Config.QuoteName(EffectiveIdTableName()), db.Config.QuoteName(IDCOLUMN_NAME),db.Config.QuoteName(IDCOLUMN_NAME), ReservedCount.Value));
					execIdTable.ExecSql();
					queryIdTable.AssignSqlText(String.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1}", db.Config.QuoteName(IDCOLUMN_NAME), db.Config.QuoteName(EffectiveIdTableName())));
					// We do need a transaction around the reading if we are on file databases
					bool res = false;
					int nextid = -1;
					queryIdTable.Open();
					try
					{
						if (!queryIdTable.Eof)
						{
							IField f = queryIdTable[0];
							nextid = (int)Int32Mapper.ColumnToValue(f.Value);
							res = true;
						}
					}
					finally
					{
						queryIdTable.Close();
					}
					if (!res)
					{
						// An empty counter table is seeded as if it had held 1, so the first block
						// starts at 1 and the row stores the next free id.
						nextid = 1 + ReservedCount.Value;
						execIdTable.AssignSqlText(
							string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (PK, {1}) VALUES (0, {2})", db.Config.QuoteName(EffectiveIdTableName()), db.Config.QuoteName(IDCOLUMN_NAME),  nextid));
						execIdTable.ExecSql();
					}
					if (!transaction)
						db.Commit();
					// The counter now holds the first id past this block. With ReservedCount 10
					// and a stored value of 41, the block is 31..40: m_NextId becomes 31 and
					// m_LastReservedId 40.
					m_NextId.Value = nextid - ReservedCount.Value;
					m_LastReservedId.Value = m_NextId.Value + ReservedCount.Value - 1;
				}
				catch (Exception e)
				{
					if (!transaction)
						db.RollBack();
					// Any database failure is rethrown as EcoCantGetNewObjectIdException with the
					// original exception attached. The thread's block counters keep their previous
					// values.
					throw new EcoCantGetNewObjectIdException(string.Format(CultureInfo.InvariantCulture, InterfacesStringRes.sCantGetID(e.GetType().ToString(), e.ToString()), e));
				}
				finally
				{
					db.ReleaseQuery(queryIdTable);
					db.ReleaseExecQuery(execIdTable);
				}
			}
			// The request is consumed, so a later call takes ids from the current block and, once
			// it is used up, a block of one id unless ReserveId raises the count.
			ReservedCount.Value = 0;
			ObjectId reserved = new DefaultId(m_NextId.Value, oldId.ClassId);
			m_NextId.Value++;
			return reserved;
		}

		/// <summary>
		/// The default key mapper name
		/// </summary>
		public static string DefaultKeyMapperName = "DefaultEcoIdMapper"; 
	}

	/// <summary>
	/// GenericKeyMapper - legacy idmapper
	/// Mapper for graphs using differently-typed keys.
	/// </summary>
	public abstract class GenericKeyMapper
	{
		/// <summary>
		/// IDs the list to where fragment.
		/// </summary>
		/// <param name="idList">The id list.</param>
		/// <param name="parameterized">The parameterized.</param>
		/// <param name="idColumns">The id columns.</param>
		/// <param name="idPrefix">The id prefix.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">
		/// idList
		/// or
		/// idColumns
		/// </exception>
		public abstract string IdListToWhereFragment(ObjectIdCollection idList,
			IParameterized parameterized, IList<string> idColumns, string idPrefix);

		#region ColumnHandling

		/// <summary>
		/// Gets the int32 mapper.
		/// </summary>
		/// <value>
		/// The int32 mapper.
		/// </value>
		public ISingleColumnAttributemapping Int32Mapper
		{
			get
			{
				return m_Int32Mapper;
			}
		}

		/// <summary>
		/// Gets the int16 mapper.
		/// </summary>
		/// <value>
		/// The int16 mapper.
		/// </value>
		public ISingleColumnAttributemapping Int16Mapper
		{
			get
			{
				return m_Int16Mapper;
			}
		}

		private string GetParamStr(ObjectId id, int index, bool useParams, IParameterized parameterized, ISingleColumnAttributemapping mapper, string idPrefix)
		{
			string paramname;
			string result;
			// Non-integer keys are always parameterized, so only Int16, Int32 and Int64 values are
			// ever written inline as literals.
			if (useParams || !((id.Key is Int32) || (id.Key is Int64) || (id.Key is Int16)))
			{
				paramname = string.Format("{0}ID{1}", idPrefix, index.ToString(CultureInfo.InvariantCulture));
				result = ":" + paramname;
				if (parameterized != null) 
				{
					IDataParameter dataParam = parameterized.ParamByName(paramname);
					object value = id.Key;
					mapper.ValueToParameter(value, dataParam);
				}
			}
			else
			{
				if (id.Key is Int16)
				{
					// Int64 keys fall to the Int32 mapper's literal formatting.
					result = Int16Mapper.DefaultDbValue((id.Key).ToString(), SqlDatabaseConfig);
				}
				else
				{
					result = Int32Mapper.DefaultDbValue((id.Key).ToString(), SqlDatabaseConfig);
				}
			}
			return result;
		}

		/// <summary>
		/// Translate a idList into a SQL-where-clause-fragment
		/// </summary>
		/// <param name="idList">The id list.</param>
		/// <param name="parameterized">The parameterized.</param>
		/// <param name="idColumns">The id columns.</param>
		/// <param name="mapper">The mapper.</param>
		/// <param name="idPrefix">The id prefix.</param>
		/// <returns></returns>
		protected string InternalIdListToWhereFragment(ObjectIdCollection idList,
			IParameterized parameterized, IList<string> idColumns, ISingleColumnAttributemapping mapper, string idPrefix)
		{
			if (idList == null)
				throw new ArgumentNullException("idList");
			if (idColumns == null)
				throw new ArgumentNullException("idColumns");
			bool useParams = false;
			if (idList.Count <= SqlDatabaseConfig.MaxParamsInIdList)
				useParams = true;
			string fragment = idColumns[0];
			// An empty list yields "col IS NULL" instead of an invalid empty IN list.
			if (idList.Count == 0)
			{
				fragment += " IS NULL";
			}
			else if (idList.Count == 1)
			{
				// A single id uses index 0, while lists start at 1, so the two forms do not share
				// parameter names.
				fragment += " = " + GetParamStr(idList.Any,0,useParams,parameterized, mapper, idPrefix);
			}
			else
			{
				var idTest = new List<string>();
				int idIndex = 1;
			    foreach (ObjectId id in idList)
				{
					idTest.Add(GetParamStr(id, idIndex, useParams, parameterized, mapper, idPrefix));
					idIndex++;
				}

				fragment += EcoSupport.SeparateStringCollection(idTest, ", ", " IN (", ")");
			}

			return fragment;
		}

		/// <summary>
		/// Initializes the internal.
		/// </summary>
		/// <param name="sqlDatabaseConfig">The SQL database config.</param>
		/// <param name="keyMappers">The key mappers.</param>
		protected virtual void InternalInitialize(SqlDatabaseConfig sqlDatabaseConfig, ArrayList keyMappers)
		{
			if (sqlDatabaseConfig == null)
				throw new ArgumentNullException("sqlDatabaseConfig");
			// Must run before any other member is used, since the config, the mapper dictionary
			// and the key mappers are all read from fields set here.
			m_SqlDatabaseConfig = sqlDatabaseConfig;
			m_MapperDictionary = sqlDatabaseConfig.PersistenceMappers.GetMapperDictionary();
			m_KeyMappers = keyMappers;
			m_Int32Mapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(Int32));
			m_Int16Mapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(Int16));
		}

		#endregion ColumnHandling

		private SqlDatabaseConfig m_SqlDatabaseConfig;

		private PersistenceMapperDictionary m_MapperDictionary;

		/// <summary>
		/// Gets the SQL database config.
		/// </summary>
		/// <value>
		/// The SQL database config.
		/// </value>
		public SqlDatabaseConfig SqlDatabaseConfig
		{
			get
			{
				return m_SqlDatabaseConfig;
			}
		}
		/// <summary>
		/// Gets the mapper dictionary.
		/// </summary>
		/// <value>
		/// The mapper dictionary.
		/// </value>
		public PersistenceMapperDictionary MapperDictionary
		{
			get
			{
				return m_MapperDictionary;
			}
		}

		private ISingleColumnAttributemapping m_Int32Mapper;

		private ISingleColumnAttributemapping m_Int16Mapper;

		private ArrayList m_KeyMappers;

		/// <summary>
		/// Gets the key mappers.
		/// </summary>
		/// <value>
		/// The key mappers.
		/// </value>
		public ArrayList KeyMappers
		{
			get { return m_KeyMappers; }
		}

		/// <summary>
		/// Gets the key mapper.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		public ISingleColumnAttributemapping GetKeyMapper(int index)
		{
			return ((KeyMappers[index])) as ISingleColumnAttributemapping;
		}


		/// <summary>
		/// Translate a idList into a SQL-where-clause-fragment
		/// </summary>
		/// <param name="idList">The id list.</param>
		/// <param name="parameterized">The parameterized.</param>
		/// <param name="idColumns">The id columns.</param>
		/// <returns></returns>
		public string IdListToWhereFragment(ObjectIdCollection idList,
			IParameterized parameterized, IList<string> idColumns)
		{
			return IdListToWhereFragment(idList, parameterized, idColumns, string.Empty);
		}

		/// <summary>
		/// Translates the id to where fragment.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="parameterized">The parameterized.</param>
		/// <param name="idColumns">The id columns.</param>
		/// <param name="idPrefix">The id prefix.</param>
		/// <returns></returns>
		public string IdToWhereFragment(ObjectId id, IParameterized parameterized, IList<string> idColumns, string idPrefix)
        {
            // A single id is wrapped in a list so it goes through the same fragment building as a
            // list.
            ObjectIdCollection list = new ObjectIdCollection();
            list.Add(id);
            return IdListToWhereFragment(list, parameterized, idColumns, idPrefix);
        }

        /// <summary>
        /// Translates the id to where fragment.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="parameterized">The parameterized.</param>
        /// <param name="idColumns">The id columns.</param>
        /// <returns></returns>
		public string IdToWhereFragment(ObjectId id, IParameterized parameterized, IList<string> idColumns)
		{
            return IdToWhereFragment(id, parameterized, idColumns, string.Empty);
        }
	}

	/// <summary>
	/// Used when all id consists of a AutoInc table
	/// </summary>
	public class AutoIncKeyMapper : AbstractAutoIncKeyMapper, IKeyMapper, IAutoIncIdMapper
	{
		/// <inheritdoc />
		protected override string AutoIncAttributeMapperName
		{
			get
			{
				return "AutoInc";
			}
		}
	}

	/// <summary>
	/// Uses AutoInc16 for its key
	/// </summary>
	public class AutoInc16KeyMapper : AbstractAutoIncKeyMapper, IKeyMapper, IAutoIncIdMapper
	{
		/// <inheritdoc />
		protected override string AutoIncAttributeMapperName
		{
			get
			{
				return "AutoInc16";
			}
		}
	}

	/// <summary>
	/// Keymapper that uses the plain AutoGuid as mapper.
	/// </summary>
	public class AutoGuidKeyMapper : AbstractAutoGuidKeyMapper, IKeyMapper, IAutoIncIdMapper
	{
		/// <inheritdoc />
		protected override string AutoGuidAttributeMapperName
		{
			get
			{
				return "AutoGuid";
			}
		}

		/// <inheritdoc />
		protected override string GuidAttributeMapperName
		{
			get
			{
				return "System.Guid";
			}
		}
	}

	/// <summary>
	/// Used when all id consists of a AutoInc table
	/// </summary>
	public abstract class AbstractAutoIncKeyMapper : GenericKeyMapper, IKeyMapper, IAutoIncIdMapper
	{
		private ISingleColumnAttributemapping m_NativeMapper;
		private IAutoIncAttributemapping m_AutoIncMapper;

		/// <summary>
		/// Gets the name of the autoincattributemapper,
		/// </summary>
		/// <value>
		/// The name of the autoincattributemapper.
		/// </value>
		protected abstract string AutoIncAttributeMapperName { get;}

		#region IKeyMapper Members

		/// <inheritdoc />
		public void IdToParameters(ObjectId id, IDataParameter[] parameters)
		{
			object value;
			if (id != null) 
				value = id.Key;
			else 
				value = null;
			m_NativeMapper.ValueToParameter(value, parameters[0]);
		}
		/// <inheritdoc />
		public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
		{
			object val = keyFields[0].Value;
			if (val == null)
				return null;
			object value = GetKeyMapper(0).ColumnToValue(val);
			if (value == null)
				return null;
			// Auto-increment ids cannot be combined with versioned (timestamped) storage.
			if (timeStamp == Int32.MaxValue)
				return new DefaultId(value, classId);
			else
				throw new EcoException(InterfacesStringRes.sAutoIncNotSupportingVersionedDBs);
		}

		/// <inheritdoc />
		public int ColumnCount()
		{
			return 1;
		}

		/// <inheritdoc />
		public void ReserveId()
		{
		}

		/// <inheritdoc />
		public ObjectId NewIdPreUpdate(IDatabase db,ObjectId oldId)
		{
			return null;
		}

		/// <inheritdoc />
		public ObjectId	NewIdFromAttributes(ObjectContents objContents,ArrayList memberIndexes,IdTranslationList translationList)
		{
			return null;
		}

		/// <inheritdoc />
		public void InitializePSDescriptions(IDatabaseDefinition db)
		{
		}

		/// <inheritdoc />
		public void InitializeDatabase(IDatabase db)
		{
		}

		/// <inheritdoc />
		public void InitializeDatabaseScript(IList<string> script)
		{
		}

		/// <inheritdoc />
		public IdAllocationMode GetIdAllocationMode()
		{
			return IdAllocationMode.PostUpdate;
		}

		/// <inheritdoc />
		public string ColumnType(ArrayList KeyMappers,int columnNum)
		{
			return m_NativeMapper.ColumnType(-1);
		}

		/// <inheritdoc />
		public string ColumnTypeForAutoInc()
		{
			return ((ISingleColumnAttributemapping)m_AutoIncMapper).ColumnType(-1);
		}

		/// <inheritdoc />
		public void Initialize(SqlDatabaseConfig config, ArrayList keyMappers)
		{
			InternalInitialize(config, keyMappers);
			m_AutoIncMapper = (MapperDictionary.FindEnsuredSingleColumnMappingByName(AutoIncAttributeMapperName) as IAutoIncAttributemapping);
			if (m_AutoIncMapper == null)
				throw new InvalidOperationException(InterfacesStringRes.sUnableToFindImplementor);
			// Parameters and comparisons use the plain mapper of the auto-inc column's value type,
			// not the auto-inc mapper itself.
			m_NativeMapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(((ISingleColumnAttributemapping)m_AutoIncMapper).ValueType());
		}

		/// <inheritdoc />
		public override string IdListToWhereFragment(ObjectIdCollection idList,
			IParameterized parameterized, IList<string> idColumns, string idPrefix)
		{
			return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_NativeMapper, idPrefix);
		}

		#endregion

		/// <inheritdoc />
		public void InitializeAutoIncField(string tableName, string columnName, IDatabase database)
		{
			m_AutoIncMapper.MakeColumnAutoInc(tableName, columnName, database);
		}

		/// <inheritdoc />
		public virtual string GetAutoIncValueRetrievalQuery(string tableName, string columnName)
		{
			// This reads back the newest value only as the table's MAX, which assumes no other
			// insert happened in between.
			return string.Format("SELECT MAX({0}) FROM {1}", columnName, tableName);
		}
	}

	/// <summary>
	/// Used when all id consists of a AutoInc table.
	/// </summary>
	public abstract class AbstractAutoGuidKeyMapper : GenericKeyMapper, IKeyMapper, IAutoIncIdMapper
	{
		private ISingleColumnAttributemapping m_GuidMapper;
		private IAutoIncAttributemapping m_AutoIncMapper;

		/// <summary>
		/// Gets the name of the auto unique identifier attribute mapper
		/// </summary>
		/// <value>
		/// The name of the auto unique identifier attribute mapper.
		/// </value>
		protected abstract string AutoGuidAttributeMapperName { get;}

		/// <summary>
		/// Gets the name of the unique identifier attribute mapper
		/// </summary>
		/// <value>
		/// The name of the unique identifier attribute mapper.
		/// </value>
		protected abstract string GuidAttributeMapperName { get;}

		#region IKeyMapper Members

		/// <inheritdoc />
		public void IdToParameters(ObjectId id, IDataParameter[] parameters)
		{
			object value;
			if (id != null) 
				value = id.Key;
			else 
				value = null;
			GetKeyMapper(0).ValueToParameter(value, parameters[0]);
		}
		/// <inheritdoc />
		public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
		{
			object val = keyFields[0].Value;
			if (val == null)
				return null;
			object value = GetKeyMapper(0).ColumnToValue(val);
			if (value == null)
				return null;
			if (timeStamp == Int32.MaxValue)
				return new DefaultId(value, classId);
			else
				throw new EcoException(InterfacesStringRes.sAutoIncNotSupportingVersionedDBs);
		}

		/// <inheritdoc />
		public int ColumnCount()
		{
			return 1;
		}

		/// <inheritdoc />
		public void ReserveId()
		{
            //nop
		}

		/// <inheritdoc />
		public ObjectId NewIdPreUpdate(IDatabase db,ObjectId oldId)
		{
			return null;
		}

		/// <inheritdoc />
		public ObjectId	NewIdFromAttributes(ObjectContents objContents,ArrayList memberIndexes,IdTranslationList translationList)
		{
			return null;
		}

		/// <inheritdoc />
		public void InitializePSDescriptions(IDatabaseDefinition db)
		{
		}

		/// <inheritdoc />
		public void InitializeDatabase(IDatabase db)
		{
		}

		/// <inheritdoc />
		public void InitializeDatabaseScript(IList<string> script)
		{
		}

		/// <inheritdoc />
		public IdAllocationMode GetIdAllocationMode()
		{
			return IdAllocationMode.PostUpdate;
		}

		/// <inheritdoc />
		public string ColumnType(ArrayList KeyMappers,int columnNum)
		{
			return m_GuidMapper.ColumnType(-1);
		}

		/// <inheritdoc />
		public string ColumnTypeForAutoInc()
		{
			return ((ISingleColumnAttributemapping)m_AutoIncMapper).ColumnType(-1);
		}

		/// <inheritdoc />
		public void Initialize(SqlDatabaseConfig config, ArrayList keyMappers)
		{
			InternalInitialize(config, keyMappers);
			// The Guid mapper is looked up by name, while the auto-guid mapper is used only to
			// create the column.
			m_GuidMapper = (MapperDictionary.FindEnsuredSingleColumnMappingByName(GuidAttributeMapperName));
			m_AutoIncMapper = (MapperDictionary.FindEnsuredSingleColumnMappingByName(AutoGuidAttributeMapperName) as IAutoIncAttributemapping);
			if (m_AutoIncMapper == null)
				throw new InvalidOperationException(InterfacesStringRes.sUnableToFindImplementor);
		}

		/// <inheritdoc />
		public override string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, IList<string> idColumns, string idPrefix)
		{
			return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_GuidMapper, idPrefix);
		}

		#endregion

		/// <inheritdoc />
		public void InitializeAutoIncField(string tableName, string columnName, IDatabase database)
		{
			m_AutoIncMapper.MakeColumnAutoInc(tableName, columnName, database);
		}

		/// <inheritdoc />
		public virtual string GetAutoIncValueRetrievalQuery(string tableName, string columnName)
		{
			return string.Format("SELECT MAX({0}) FROM {1}", columnName, tableName);
		}
	}
}
