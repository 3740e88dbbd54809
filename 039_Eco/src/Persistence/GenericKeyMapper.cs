/*
 * Base for key mappers that turns object ids into SQL WHERE text on the first id column.
 * InternalInitialize must run first: it stores the config, the mapper dictionary and the key
 * mappers, and looks up the Int32 and Int16 value mappers, all of which stay null until then. The
 * public overloads all lead to the abstract IdListToWhereFragment. Subclasses implement it by
 * picking a value mapper and calling InternalIdListToWhereFragment, which asks GetParamStr for
 * each id's parameter or literal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Eco.DataRepresentation;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Support;

namespace Eco.Persistence
{
    /// <summary>
    /// Abstract class which implements generic utility functions for IIdMapper classes
    /// </summary>
	public abstract class GenericKeyMapper
    {
        SqlDatabaseConfig m_SqlDatabaseConfig;
        PersistenceMapperDictionary m_MapperDictionary;
        ISingleColumnAttributemapping m_Int32Mapper;
        ISingleColumnAttributemapping m_Int16Mapper;
        ArrayList m_KeyMappers;        

        public ISingleColumnAttributemapping Int32Mapper { get { return m_Int32Mapper; } }
        public ISingleColumnAttributemapping Int16Mapper { get { return m_Int16Mapper; } }

        #region Utility methods used by mappers

        /// <summary>
        /// Returns either a parameter reference or a literal for one id. With idPrefix "X" and
        /// index 2 the parameter is named XID2 and the text is :XID2. When parameterized is null,
        /// only the text is produced and no value is bound.
        /// </summary>
        private String GetParamStr(ObjectId id, int index, bool useParams, IParameterized parameterized,
                                   ISingleColumnAttributemapping mapper, String idPrefix)
        {
            string typeDefault;
            string paramOrLiteralStr;
            // Keys that are not int, long or short always take a parameter, even when useParams is
            // false, because only these integer keys have a literal path.
            if (useParams || !(id.Key is int || id.Key is long || id.Key is short))
            {
                // Use Parameter
                typeDefault = String.Format("{0}ID{1}", idPrefix, index.ToString(CultureInfo.InvariantCulture));
                paramOrLiteralStr = ":" + typeDefault;
                if (parameterized != null)
                {
                    IDataParameter parameter = parameterized.ParamByName(typeDefault);
                    Object key = id.Key;
                    mapper.ValueToParameter(key, parameter);
                }
            }
            else if (id.Key is Int16)
            {
                // Use literal from db default 
                typeDefault = Int16Mapper.DefaultDbValue(((Object)id.Key).ToString(), SqlDatabaseConfig);
                paramOrLiteralStr = typeDefault;
            }
            else
            {
                // Use literal from db default 
                typeDefault = Int32Mapper.DefaultDbValue(((Object)id.Key).ToString(), SqlDatabaseConfig);
                paramOrLiteralStr = typeDefault;
            }
            return paramOrLiteralStr;
        }

        /// <summary>
        /// Builds the condition on idColumns[0] only. An empty list yields IS NULL, and a single id
        /// is compared with = using index 0, so one id with prefix "" gives col = :ID0. Several ids
        /// go into an IN list numbered from 1.
        /// </summary>
        protected String InternalIdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized,
                                                       IList<String> idColumns, ISingleColumnAttributemapping mapper,
                                                       String idPrefix)
        {
            if (idList == null)
                throw new ArgumentNullException("idList");
            if (idColumns == null)
                throw new ArgumentNullException("idColumns");

            // Parameters are used only while the list fits within MaxParamsInIdList; longer lists
            // of integer keys switch to literals.
            bool useParams = idList.Count <= SqlDatabaseConfig.MaxParamsInIdList;
            String whereStr = idColumns[0];
            if (idList.Count == 0)
                whereStr = whereStr + " IS NULL";
            else if (idList.Count == 1)
                whereStr = whereStr + " = " + GetParamStr(idList.Any, 0, useParams, parameterized, mapper, idPrefix);
            else
            {
                var paramsOrLiterals = new List<String>();

                // Numbering starts at 1 here, unlike the single-id branch above.
                int i = 1;
                foreach (ObjectId id in idList)
                {
                    paramsOrLiterals.Add(GetParamStr(id, i, useParams, parameterized, mapper, idPrefix));
                    i++;
                }
                whereStr += EcoSupport.SeparateStringCollection(paramsOrLiterals, ", ", " IN (", ")");
            }
            return whereStr;
        }

        #endregion

        /// <summary>
        /// Throws on a null config; keyMappers is stored as given without a check.
        /// </summary>
        protected virtual void InternalInitialize(SqlDatabaseConfig sqlDatabaseConfig, ArrayList keyMappers)
        {
            if (sqlDatabaseConfig == null)
                throw new ArgumentNullException("sqlDatabaseConfig");
            m_SqlDatabaseConfig = sqlDatabaseConfig;
            m_MapperDictionary = sqlDatabaseConfig.PersistenceMappers.GetMapperDictionary();
            m_KeyMappers = keyMappers;
            m_Int32Mapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(int));
            m_Int16Mapper = MapperDictionary.FindEnsuredSingleColumnMappingByType(typeof(short));
        }

        /// <summary>
        /// Gets the <see cref="SqlDatabaseConfig"/> currently used.
        /// </summary>
        /// <value>The <see cref="SqlDatabaseConfig"/> being used by this mapper.</value>
        public SqlDatabaseConfig SqlDatabaseConfig
        {
            get { return m_SqlDatabaseConfig; }
        }

        /// <summary>
        /// Gets the <see cref="PersistenceMapperDictionary"/> being used by this mapper.
        /// </summary>
        /// <value>The <see cref="PersistenceMapperDictionary"/> being used by this mapper.</value>
        public PersistenceMapperDictionary MapperDictionary
        {
            get { return m_MapperDictionary; }
        }

        public ArrayList KeyMappers
        {
            get { return m_KeyMappers; }
        }

        /// <summary>
        /// The as cast yields null when the entry is not a single-column mapping; an index past the
        /// end throws from the ArrayList.
        /// </summary>
        public ISingleColumnAttributemapping GetKeyMapper(int index)
        {
            return KeyMappers[index] as ISingleColumnAttributemapping;
        }

        
        public string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized,
                                            IList<string> idColumns)
        {
            return IdListToWhereFragment(idList, parameterized, idColumns, String.Empty);
        }

        /// <summary>
        /// Wraps the id in a one-element collection, so the abstract overload handles it.
        /// </summary>
        public string IdToWhereFragment(ObjectId id, IParameterized parameterized, IList<String> idColumns,
                                 String idPrefix)
        {
            ObjectIdCollection idList = new ObjectIdCollection();
            idList.Add(id);
            return IdListToWhereFragment(idList, parameterized, idColumns, idPrefix);
        }

        public string IdToWhereFragment(ObjectId id, IParameterized parameterized, IList<String> idColumns)
        {
            return IdToWhereFragment(id, parameterized, idColumns, String.Empty);
        }

        /// <summary>
        /// Subclasses choose the value mapper used to bind parameters, as GuidKeyMapper does by
        /// passing its Guid mapping.
        /// </summary>
        public abstract string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized,
                                       IList<String> idColumns, String idPrefix);
    }
}
