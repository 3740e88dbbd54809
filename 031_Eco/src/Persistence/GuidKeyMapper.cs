using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;

using Eco.Support;
using Eco.Exceptions;
using Eco.Constants;
using Eco.DataRepresentation;
using Eco.TransientObjects;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Connection.SqlSufix;

namespace Eco.Persistence
{
	/// <summary>
	/// Keys are single GUID columns made before the update; ids that already hold a GUID are kept.
	/// </summary>
	public class GuidKeyMapper : GenericKeyMapper, IKeyMapper
	{
		private ISingleColumnAttributemapping m_GuidMapper;

		/// <summary>
		/// All column types come from the type mapping found for Guid during Initialize.
		/// </summary>
		private string InternalColumnType(int columnNum)
		{
			return m_GuidMapper.ColumnType(columnNum);
		}

		#region IKeyMapper Members
        /// <summary>
        /// Constructor
        /// </summary>
        public GuidKeyMapper()
            : base()
        {
        }

		/// <summary>
		/// Transfers an ObjectId to a set of parameters.
		/// </summary>
		/// <param name="id">The ObjectId to transfer.</param>
		/// <param name="parameters">An array of IDataParameters to transfer to.</param>
		public void IdToParameters(ObjectId id, IDataParameter[] parameters)
		{
			object value;
			if (id != null)
				value = id.Key;
			else
				value = null;

            (KeyMappers[0] as ISingleColumnAttributemapping).ValueToParameter(value, parameters[0]);
		}

		/// <summary>
		/// Creates an ObjectId from given IFields.
		/// </summary>
		/// <param name="keyFields">An array of IField.</param>
		/// <param name="keyMappers">The list of key attribute.</param>
		/// <param name="classId">The internal class identifier for the class.</param>
		/// <param name="timeStamp">The internal timestamp or int.maxvalue if not set.</param>
		/// <returns>An ObjectId representing the contents of an IFields.</returns>
		public ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
		{
			IField field = keyFields[0];
			// A null column means no id, so null is returned.
			if (field.IsNull)
			{
				return null;
			}
			else                                             
			{
                object value = (KeyMappers[0] as ISingleColumnAttributemapping).ColumnToValue(field.Value);
				// int.MaxValue marks that no timestamp was supplied.
				if (timeStamp != int.MaxValue)
					return new TimestampedDefaultId(value, classId, timeStamp);
				else
					return new DefaultId(value, classId);
			}
		}

		/// <summary>
		/// Returns the number of columns used by the internal id.
		/// </summary>
		/// <returns>The number of columns used by the internal id.</returns>
		public int ColumnCount()
		{
			// A GUID key always occupies one column.
			return 1;
		}

		/// <summary>
		/// Reserves an id. Does nothing for this mapper.
		/// </summary>
		public void ReserveId()
		{
		}

		public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
		{
			if(oldId == null)
				throw new ArgumentNullException("oldId");

			// Ids already holding a GUID are reused, so calling this again for a stored object
			// does not change its key.
			if(oldId.Key is Guid)
				return oldId; 

			// Any other key, such as a temporary one, gets a new random GUID in the same class.
			Guid newKey = Guid.NewGuid();

			return new DefaultId(newKey, oldId.ClassId);
		}

		public ObjectId NewIdFromAttributes(ObjectContents objContents, ArrayList memberIndexes, IdTranslationList translationList)
		{
			// This mapper never derives ids from attributes.
			return null;
		}

		/// <summary>
		/// Method for enabeling additional needed description by the default mapping.
		/// </summary>
		/// <param name="db">The database to extend the mapping for.</param>
		public void InitializePSDescriptions(DatabaseDefinition db)
		{
		}

		/// <summary>
		/// Method for enabeling additional needed storage to be initialized in the database.
		/// </summary>
		/// <param name="db">A database storage, typically a database.</param>
		public void InitializeDatabase(IDatabase db)
		{
		}

		/// <summary>
		/// Method for enabeling additional needed code to be initialized in the database.
		/// This scrip is a used to present to the user.
		/// </summary>
		/// <param name="script">The script lines to add to.</param>
		public void InitializeDatabaseScript(StringCollection script)
		{
		}

		/// <summary>
		/// Returns an enumeration which indicates the way an id is created.
		/// </summary>
		/// <returns>A value specifying how the id is created and when.</returns>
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
            // Throws during initialisation if no Guid mapping is configured, rather than later
            // when queries are built.
            m_GuidMapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(System.Guid));
		}

		#endregion

		#region GenericKeyMapper Members
		public override string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns, string idPrefix)
		{
            return InternalIdListToWhereFragment(idList, parameterized, idColumns, m_GuidMapper, idPrefix);
		}
		#endregion
	}
}
