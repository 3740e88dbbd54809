/*
 * Maps object ids whose keys are Guids. NewIdPreUpdate creates new ids in memory during insert
 * preparation, with no id table or database setup, and ids are read back through the first key
 * mapper. Initialize must run before ColumnType and IdListToWhereFragment, because it sets the
 * Guid mapping they use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Eco.DataRepresentation;
using Eco.Persistence.Connection;

namespace Eco.Persistence
{
	/// <summary>
	/// Key mapper that uses Guid values as object ids.
	/// </summary>
	public class GuidKeyMapper : GenericKeyMapper, IKeyMapper
	{
	    ISingleColumnAttributemapping m_GuidMapper;

		public GuidKeyMapper()
		{}

	    /// <summary>
	    /// A null id gives a null key, which is handed to the first key mapper for parameters[0].
	    /// </summary>
	    public void IdToParameters(ObjectId id, IDataParameter[] parameters)
		{
            object key;
            if (id != null)
                key = id.Key;
            else
                key = null;
            (KeyMappers[0] as ISingleColumnAttributemapping).ValueToParameter(key, parameters[0]);
		}

        /// <summary>
        /// Reads only the first field and uses this mapper's KeyMappers rather than the keyMappers
        /// argument; a timeStamp of Int32.MaxValue gives a DefaultId without a timestamp.
        /// </summary>
        public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
        {
            Object dbValue = keyFields[0].Value;
            if (dbValue == null) // irrefutable id
                return null;
            object value = (KeyMappers[0] as ISingleColumnAttributemapping).ColumnToValue(dbValue);
            if (!(timeStamp == Int32.MaxValue)) // not IrregularObject
                return new TimestampedDefaultId(value, classId, timeStamp);
            return new DefaultId(value, classId); // IrregularObject
        }

	    private String InternalColumnType(Int32 columnNum)
		{
            return m_GuidMapper.ColumnType(columnNum);
		}

        public int ColumnCount()
        {
            return 1;
        }

	     public void ReserveId()
	    {
	    }

        public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
	    {
            if (oldId == null)
                throw new ArgumentNullException("oldId");

            // An id whose key is already a Guid is kept, so passing a returned id again gives it
            // back unchanged.
            if (oldId.Key is Guid) // irrefutable id
                return oldId;
            Guid tempId = Guid.NewGuid();
            return new DefaultId(tempId, oldId.ClassId);
        }

        public ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes, IdTranslationList translationList)
        {
            return null;
        }

        public void InitializePSDescriptions(IDatabaseDefinition db)
	    {
	    }

        public void InitializeDatabase(IDatabase db)
        {
        }

        public void InitializeDatabaseScript(IList<string> script)
        {

        }

	    public IdAllocationMode GetIdAllocationMode()
	    {
	        return IdAllocationMode.DuringPrepareInsert;
	    }

	    public String ColumnType(ArrayList KeyMappers, Int32 columnNum)
		{
			return InternalColumnType(columnNum);
		}

        public void Initialize(Configuration.SqlDatabaseConfig config, ArrayList keyMappers)
        {
            InternalInitialize(config, keyMappers);
            m_GuidMapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(Guid));
        }

        /// <summary>
        /// Guid keys are not integers, so GetParamStr always emits parameters for them, whatever
        /// the length of the list.
        /// </summary>
        public override string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized,
                                           IList<string> idColumns, String idPrefix)
        {
            return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_GuidMapper, idPrefix);
        }
    }
}
