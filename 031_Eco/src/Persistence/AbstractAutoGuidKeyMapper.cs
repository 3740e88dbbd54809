using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using Eco.Exceptions;
using Eco.Interfaces;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.DataRepresentation;

namespace Eco.Persistence
{
	/// <summary>
	/// Base IKeyMapper for autogenerating pkeys with Guids from the attributemapper. This will collapse if used in conjuntion with 
	/// VersioningPersistenceMapper or AktivatorHandledPersistenceMapper 
	/// </summary>
	public abstract class AbstractAutoGuidKeyMapper : GenericKeyMapper, IKeyMapper, IAutoIncIdMapper
	{
	
		/// <summary>
		/// Name of the mapping that marks the column as database-generated.
		/// </summary>
		protected abstract string AutoGuidAttributeMapperName {get;}
		/// <summary>
		/// Name of the mapping used to read, write and type the key column itself.
		/// </summary>
		protected abstract string GuidAttributeMapperName {get;}
		private ISingleColumnAttributemapping m_GuidMapper;
		private IAutoIncAttributemapping m_AutoIncMapper;
		protected AbstractAutoGuidKeyMapper() : base()
		{
		}
		public void IdToParameters(ObjectId id, IDataParameter[] parameters)
		{
			 // Parameters go through key mapper 0, while the column type and where fragments use
			 // m_GuidMapper.
			 GetKeyMapper(0).ValueToParameter((id!=null)?id.Key:null, parameters[0]);
		}
		public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
		{
			IField f = keyFields[0];  
			// A null column yields a null id.
			if (!(f.IsNull))	
			{
				object res = GetKeyMapper(0).ColumnToValue(f.Value);
				if (res == null)
					return null;
				else
					 { 
						// Only Int32.MaxValue is accepted as the timestamp; versioned timestamps
						// are rejected.
						if (timeStamp != Int32.MaxValue)
							throw new EcoException(InterfacesStringRes.sAutoIncNotSupportingVersionedDBs);  // we can't use every type of primary key since the timestamp shuold be included in the PK. For AbstractAutoIncKeyMapper  it means that timestamp can't be applied. Aktivator or Unsorterat not possible(?). then we get int id = -5 x timestamp =34324, mapping towards non existing object....
						return new DefaultId(res, classId);	
					 }
			}	
			else
				return null;
		}
		public int ColumnCount()
		{
			return(1);
		}
		public void ReserveId()
		{
		}
		public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
		{
			// The database generates the key, so no id exists before the update.
			return null;
		}
		public ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes, IdTranslationList translationList)
		{
			return null;
		}
		public void InitializePSDescriptions(DatabaseDefinition db)
		{
		}
		public void InitializeDatabase(IDatabase db) 
		{
		}
		public void InitializeDatabaseScript(StringCollection script)
		{
		}
		public IdAllocationMode GetIdAllocationMode()
		{
			// PostUpdate: the key is read back after the insert.
			return IdAllocationMode.PostUpdate;
		}
		public string ColumnType(ArrayList KeyMappers, int columnNum)
		{
			return m_GuidMapper.ColumnType(-1);
		}
		public string ColumnTypeForAutoInc()
		{
			return m_AutoIncMapper.ColumnType(-1);
		}
		public void Initialize(SqlDatabaseConfig config, ArrayList keyMappers)
		{
			InternalInitialize(config, keyMappers);
			// This and the line below must come after InternalInitialize, since both use
			// MapperDictionary.
			m_GuidMapper = MapperDictionary.FindEnsuredSingleColumnMappingByName(GuidAttributeMapperName);
			// A mapping that doesn't implement IAutoIncAttributemapping becomes null through "as"
			// and is rejected below.
			m_AutoIncMapper = MapperDictionary.FindEnsuredSingleColumnMappingByName(AutoGuidAttributeMapperName) as IAutoIncAttributemapping;
			if (m_AutoIncMapper == null)
				throw new InvalidOperationException(InterfacesStringRes.sUnableToFindImplementor);
		}
		public override string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns, string idPrefix)
		{
			return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_GuidMapper, idPrefix);
		}
		
		/// <summary>
		/// Called initialy from the persistenceMapper. Asks the attributemapper implementing Autoinc to mark it's column as autoinc in the database. 
		/// Different repositories can have different autoinc mapper implementations/mappings
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="columnName"></param>
		/// <param name="database"></param>
		public void InitializeAutoIncField(string tableName, string columnName, IDatabase database)
		{			
			m_AutoIncMapper.MakeColumnAutoInc(tableName, columnName, database);
		}
		/// <summary>
		/// Returns the query used to retrieve the autoinc value. Mappers not using this query can override
		/// this method.
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="columnName"></param>
		/// <returns></returns>
		public virtual string GetAutoIncValueRetrievalQuery(string tableName, string columnName)
		{
			// MAX over a GUID column follows the database's GUID ordering, not insertion order;
			// subclasses may override this.
			return string.Format("SELECT MAX({0}) FROM {1}", columnName, tableName);
		}
	}
}
