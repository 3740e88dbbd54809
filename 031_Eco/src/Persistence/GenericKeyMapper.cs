using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;

using Eco.Support;
using Eco.Exceptions;
using Eco.Constants;
using Eco.Persistence.Configuration;
using Eco.DataRepresentation;
using Eco.TransientObjects;
using Eco.ObjectRepresentation;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Connection.SqlSufix;
using Eco.Interfaces;

namespace Eco.Persistence
{
	/// <summary>
	/// Summary description for GenericKeyMapper.
	/// </summary>
	public abstract class GenericKeyMapper
	{
		private SqlDatabaseConfig m_SqlDatabaseConfig;

        #region Properties

        /// <summary>
        /// Returns the sqldatabasecinfiguration that the mapper is working on.
        /// </summary>
		public SqlDatabaseConfig SqlDatabaseConfig
		{
			get { return m_SqlDatabaseConfig; }
		}

		private PersistenceMapperDictionary m_MapperDictionary;

		/// <summary>
		/// Returns the <see cref="PersistenceMapperDictionary"/> that the mapper is using for its conversions.
		/// </summary>
		public PersistenceMapperDictionary MapperDictionary
		{
			get { return m_MapperDictionary; }
		}

		private ArrayList m_KeyMappers;

        /// <summary>
        /// Returns the list of mappers with attributes set to Keys.
        /// </summary>
        /// <returns>A list of ISingleColumnAttributemapping whereas ISingleColumnAttributemapping.Attributemember.KeyMember is true.</returns>
		public ArrayList KeyMappers
		{
			get
			{
				return m_KeyMappers;
			}
		}

        /// <summary>
        /// Returns an ISingleColumnAttributemapping for the attribute found at index. The attribute must be set with the KeyMember attribute for the mapping to exist.
        /// </summary>
        /// <param name="index">The zero based index of a attribute with the attribute set to Key.</param>
        /// <returns>Returns an ISingleColumnAttributemapping if ok, otherwise returns null.</returns>
        public ISingleColumnAttributemapping GetKeyMapper(int index)
        {
            // Returns null when the entry is not a single-column mapping; an index outside the
            // list throws.
            return KeyMappers[index] as ISingleColumnAttributemapping;
        }

		/// <summary>
		/// Works the same as the IdListToWhereFragment overload that takes a prefix,
		/// using an empty prefix for the id-columns.
		/// </summary>
		public string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns)
		{
			// An empty prefix yields plain parameter names such as ID0 or ID1.
			return IdListToWhereFragment(idList, parameterized, idColumns, string.Empty);
		}

        /// <summary>
        /// Converts an id to a "where X in (y))"-fragment to include in a where-clause. All values needed as parameters in the fragment
        /// are set.
        /// </summary>
        /// <param name="id">The ObjectId to query with.</param>
        /// <param name="parameterized">The parameterized query that receives the parameter values.</param>
        /// <param name="idColumns">A string collection representing a set of columns.</param>
        /// <param name="idPrefix">A string prefix for column themselves.</param>
        /// <returns>A string containing a fragment of a where claus representing the ids.</returns>
		public string IdToWhereFragment(ObjectId id, IParameterized parameterized, StringCollection idColumns, string idPrefix)
		{
			// A single id goes through the list path, which renders it as "column = :ID0".
			ObjectIdCollection idList = new ObjectIdCollection();
			idList.Add(id);
			return IdListToWhereFragment(idList, parameterized, idColumns, idPrefix);
		}

		/// <summary>
		/// This method works the same as the <see cref="IdToWhereFragment"/> method.
		/// </summary>
		/// <param name="id">The ObjectId to query with.</param>
		/// <param name="parameterized">The parameterized query that receives the parameter values.</param>
		/// <param name="idColumns">A string collection representing a set of columns.</param>
		/// <returns>A string containing a fragment of a where claus representing the ids.</returns>
		public string IdToWhereFragment(ObjectId id, IParameterized parameterized, StringCollection idColumns)
		{
			return IdToWhereFragment(id, parameterized, idColumns, string.Empty);
		}

		/// <summary>
		/// Converts a list of ObjectIds to a where claus fragment. All values needed as parameters in the fragment
		/// are set.
		/// </summary>
		/// <param name="idList">The list of ObjectId to query with.</param>
		/// <param name="parameterized">The parameterized query that receives the parameter values.</param>
		/// <param name="idColumns">A string collection representing a set of columns.</param>
		/// <param name="idPrefix">A string prefix for column themselves.</param>
		/// <returns>A string containing a fragment of a where claus representing the ids.</returns>
		public abstract string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns, string idPrefix);

		#endregion

		#region InternalMethods

		private string GetParamStr(ObjectId id, int index, bool useParams, IParameterized parameterized, ISingleColumnAttributemapping mapper,string idPrefix)
		{
			string str, resultStr;
			// Non-int keys are always passed as parameters, because only int values are written
			// inline as literals.
			if (useParams || !(id.Key is int))
			{
				// With prefix "a" and index 3 the parameter is named aID3 and referenced as :aID3.
				str = string.Format("{0}ID{1}", idPrefix, index.ToString(System.Globalization.CultureInfo.InvariantCulture));
				resultStr = ":" + str;
				// Without a query object the placeholder text is still returned, but no value is
				// bound.
				if(parameterized != null)
				{
					IDataParameter parameter = parameterized.ParamByName(str);
					object idData = id.Key;
					mapper.ValueToParameter(idData, parameter);
				}
			}
			else
			{
				// Inline literals are formatted by the first key mapping, not by the mapper passed
				// in.
				resultStr = GetKeyMapper(0).DefaultDbValue(id.Key.ToString(), SqlDatabaseConfig);
			}
			return resultStr;

		}

		protected string InternalIdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, StringCollection idColumns, ISingleColumnAttributemapping mapper,string idPrefix)
		{
			if(idList == null)
				throw new ArgumentNullException("idList");
			if(idColumns == null)
				throw new ArgumentNullException("idColumns");
			// Above the configured limit int ids are written as literals so the statement stays
			// within the parameter count; other keys still become parameters.
			bool useParams = (idList.Count <= SqlDatabaseConfig.MaxParamsInIdList);
			string whereClaus = idColumns[0];
			// One id gives "col = :ID0"; several give "col IN (:ID1, :ID2, ...)" numbered from 1,
			// so parameter names never repeat within one fragment.
			if (idList.Count == 1)
			{
				whereClaus = whereClaus + " = " + GetParamStr(idList.Any, 0, useParams,parameterized,mapper,idPrefix);
			}
			else
			{
				StringCollection strings  = new StringCollection();
				int i = 1;
				foreach (ObjectId id in idList)
				{
					strings.Add(GetParamStr(id, i, useParams,parameterized,mapper,idPrefix));
					i++;
				}
				whereClaus = whereClaus + EcoSupport.SeparateStringCollection(strings, ", ", " IN (", ")");
			}
			return whereClaus;
		}

		/// <summary>
		/// Must run before any other member, since the where-fragment code and the mapper lookup
		/// read this configuration.
		/// </summary>
		protected void InternalInitialize(SqlDatabaseConfig sqlDatabaseConfig, ArrayList keyMappers)
		{
			if(sqlDatabaseConfig == null)
				throw new ArgumentNullException("sqlDatabaseConfig");
            m_SqlDatabaseConfig = sqlDatabaseConfig;
            m_MapperDictionary = sqlDatabaseConfig.PersistenceMappers.GetMapperDictionary();
			m_KeyMappers = keyMappers;
		}

		#endregion
	}
}
