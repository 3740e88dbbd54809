/*
 * Stores the object-relational mapping definition as XML in a single-row table and loads it back.
 * Initialize reads the column through LoadMappingFromDb and parses it into Mapping with
 * ORMappingXmlReader. SaveMappingInfo drops and recreates the table, and registers its name in the
 * <Prefix>_TABLES table when that table exists. It then writes the generated XML as one row and
 * reads it back to compare. The config passed to Initialize, SaveMappingInfo or SystemTableNames
 * is kept in m_Config, and the effective table names are expanded with it, so they follow the most
 * recent of those calls.
 */
using System;
using System.Globalization;
using System.Data;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Eco.Globalization;
using Eco.Exceptions;
using Eco.Interfaces;
using Eco.UmlRt;
using Eco.Persistence.Connection;
using Eco.Support;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.ORMapping
{
    [ToolboxItem(true)]
    [Designer("Eco.Persistence.Design.DbMappingProvider, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(System.ComponentModel.Design.IDesigner))]
    [LocalizableCategory("Eco.Persistence.ORMapping.DbMappingProvider", "ComponentCategoryPersistence")]
    public sealed class DbMappingProvider : Component, IORMappingProvider
    {
        /// <summary>
        /// SQL in this class never uses this raw name; it always goes through
        /// EffectiveMappingTableName, which passes it to ExpandName first.
        /// </summary>
        private string m_MappingTableName = "<Prefix>_ORMAPPING";
        private string m_ColumnName = "ECO_ORMAPPING";
        #region fields
        /// <summary>
        /// Starts as a config built from null until Initialize, SaveMappingInfo or SystemTableNames
        /// replaces it. Both effective table names read MaxDbIdentifierLength from whatever config
        /// is held here.
        /// </summary>
        private SqlDatabaseConfig m_Config = new SqlDatabaseConfig(null);

        #endregion

        #region properties
        [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryPersistence")]
        [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "TableName")]
        [DefaultValue("<Prefix>_ORMAPPING")]
        public string MappingTableName
        {
            get
            {
                return m_MappingTableName;
            }
            set
            {
                m_MappingTableName = value;
            }
        }

        [Browsable(false)]
        public string EffectiveMappingTableName
        {
            get
            {
                // The held config's MaxDbIdentifierLength takes part in the expansion, so the same
                // MappingTableName can give different names under different configs.
                return Configuration.Common.ExpandName(MappingTableName, "", Config.MaxDbIdentifierLength, Config, "", true);
            }
        }

        /// <summary>
        /// Shares its backing field with MappingTableName. It is hidden from designer
        /// serialization, so only MappingTableName is written.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use the property MappingTableName instead")]
        public string TableName
        {
            get
            {
                return m_MappingTableName;
            }
            set
            {
                m_MappingTableName = value;
            }
        }

        [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "ColumnName")]
        [DefaultValue("ECO_ORMAPPING")]
        public string ColumnName
        {
            get
            {
                return m_ColumnName;
            }
            set
            {
                m_ColumnName = value;
            }
        }


        /// <summary>
        /// Names the table registry that SaveMappingInfo updates, expanded the same way as the
        /// mapping table name.
        /// </summary>
        private string EffectiveTableTableName
        {
            get
            {
                return Configuration.Common.ExpandName(TABLESTABLE_NAME, "", Config.MaxDbIdentifierLength, Config, "", true);
            }
        }

        #endregion




        #region IORMappingProvider Members

        private const string TABLESTABLE_NAME = "<Prefix>_TABLES";
        private const string TABLESTABLE_COLUMNNAME = "TABLENAME";

        private ORMappingDefinition m_Mapping;
        [Browsable(false)]
        public ORMappingDefinition Mapping
        {
            get
            {
                return m_Mapping;
            }
        }

        /// <summary>
        /// Returns null when no definition carries the name, and throws when a definition exists
        /// but has no mapper type. Otherwise it creates a new mapper instance on each call. The
        /// as-cast also gives null if the type does not implement ISingleColumnAttributemapping.
        /// </summary>
        private static ISingleColumnAttributemapping GetMapper(SqlDatabaseConfig sqlDatabaseConfig, string mapperName)
        {
            PersistenceMapperDefinition def
                = sqlDatabaseConfig.PersistenceMappers.FindByName(mapperName);
            if (def != null)
            {
                Type mapperType = def.Mapper;
                if (mapperType == null)
                    throw new ArgumentException(PersistenceStringRes.sAttributeMapperNotDefinedForType(mapperName));
                return Activator.CreateInstance(mapperType) as ISingleColumnAttributemapping;
            }
            return null;
        }

        /// <summary>
        /// Runs the same lookup, but turns a missing or non-conforming mapper into an
        /// ArgumentException. This lets callers fail before touching the database.
        /// </summary>
        private static ISingleColumnAttributemapping GetEnsuredMapper(SqlDatabaseConfig sqlDatabaseConfig, string mapperName)
        {
            ISingleColumnAttributemapping mapper = GetMapper(sqlDatabaseConfig, mapperName);
            if (mapper == null)
                throw new ArgumentException(PersistenceStringRes.sAttributeMapperNotDefinedForType(mapperName));
            return mapper;
        }

        private SqlDatabaseConfig Config
        {
            get
            {
                return m_Config;
            }
        }


        private XmlTextReader LoadMappingFromDb(IDatabase db, SqlDatabaseConfig config)
        {
            if (!db.Connected)
                throw new ArgumentException(InterfacesStringRes.sConnectionNotOpen);
            // Both mappers are resolved up front. Either may be null, and a null mapper rules out
            // its branch below.
            ISingleColumnAttributemapping byteArrayMapper = GetMapper(config, typeof(byte[]).FullName);
            ISingleColumnAttributemapping stringMapper = GetMapper(config, "EcoOrMapping");
            //Try byte array

            object readValue = null;
            IQuery query = db.GetQuery();
            try
            {
                // Selects the whole column with no filter. Only the first column of the first row
                // is used, which is the single row with ID 0 that SaveMappingInfo writes.
                query.AssignSqlText(String.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1}", Config.QuoteName(ColumnName), Config.QuoteName(EffectiveMappingTableName)));
                query.Open();
                // When there are no rows, readValue stays null and the method ends in the null
                // exception below.
                if (!query.Eof)
                {
                    try
                    {
                        readValue = query[0].Value;
                    }
                    catch (Exception ex)
                    {
                        // Read failures are wrapped so the caller sees a mapping-specific message,
                        // with the original exception kept as the inner exception.
                        EcoException newEx = new EcoException((PersistenceStringRes.sFailedToGetORMapping(ex.Message)), ex);
                        throw newEx;
                    }
                }
            }
            finally
            {
                // Close and release run even when the read throws, so the query is returned to the
                // database on every path.
                query.Close();
                db.ReleaseQuery(query);
            }

            // The branch is chosen by the runtime type of the raw value rather than by
            // configuration, so a table written as bytes and one written as text can both be read.
            if ((readValue is byte[]) && byteArrayMapper != null)
            {
                byte[] bytes = (byte[])byteArrayMapper.ColumnToValue(readValue);
                Stream stream = new MemoryStream(bytes);
                XmlTextReader textReader = new XmlTextReader(stream);
                // Clearing the resolver keeps the reader from fetching external resources that the
                // stored XML refers to.
                textReader.XmlResolver = null;
                return textReader;
            }
            else if ((readValue is string) && stringMapper != null)
            {
                string xmlString = (string)stringMapper.ColumnToValue(readValue);
                XmlTextReader textReader = new XmlTextReader(new StringReader(xmlString));
                textReader.XmlResolver = null;
                return textReader;
            }
            else
            {
                // Reached when the value is null, or when no mapper is available for its type.
                if (readValue == null)
                {
                    throw new EcoException("AdminOrMapping is null");
                }
                throw new EcoException(PersistenceStringRes.UnknownValueTypeInEcoOrMappingTable(EffectiveMappingTableName, readValue != null ? readValue.GetType() : null));
            }
        }

        public void Initialize(IEcoTypeSystem typeSystem, IDatabase db, SqlDatabaseConfig config, bool addMissingTypes)
        {
            // Stored before loading so that the table name in the query is expanded with this
            // config.
            m_Config = config;
            // With no database the mapping is not loaded, and Mapping keeps its previous value,
            // which is null on a new instance.
            if (db != null)
            {
                XmlTextReader reader = LoadMappingFromDb(db, config);
                XmlDocument document = new XmlDocument();
                document.Load(reader);
                ORMappingXmlReader mappingReader = new ORMappingXmlReader();
                m_Mapping = mappingReader.ReadMappingXml(document);
            }
        }

        public void PostCreateDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
        {
        }

        /// <summary>
        /// Compares strings case-independently and stops at the first match; an empty list gives
        /// false. Example: ["Id", "Name"] searched for "NAME" gives true.
        /// </summary>
        private static bool CollectionContains(IList<string> strings, string containedString)
        {
            foreach (string s in strings)
                if (s.CaseIndependentEqual(containedString))
                    return true;
            return false;
        }

        public void SaveMappingInfo(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
        {
            // Assigned before the argument checks, so the held config changes even if the call
            // then throws.
            m_Config = sqlDatabaseConfig;

            if (db == null)
                throw new ArgumentNullException("db");
            if (!db.Connected)
                throw new ArgumentException(InterfacesStringRes.sConnectionNotOpen);
            // A mapper registered as EcoOrMapping takes precedence; otherwise the byte-array
            // mapper must exist. Its ValueType later decides whether the XML is stored as text or
            // as bytes.
            ISingleColumnAttributemapping mappingMapper = GetMapper(sqlDatabaseConfig, "EcoOrMapping");
            if (mappingMapper == null)
                mappingMapper = GetEnsuredMapper(sqlDatabaseConfig, typeof(byte[]).FullName);

            // The string and int mappers are required up front, so a missing mapper fails before
            // any table is dropped.
            ISingleColumnAttributemapping stringMapper = GetEnsuredMapper(sqlDatabaseConfig, typeof(string).FullName);
            ISingleColumnAttributemapping int32Mapper = GetEnsuredMapper(sqlDatabaseConfig, typeof(int).FullName);

            IExecQuery query = null;
            // Checked before the transaction starts. The table is dropped only if it exists, and
            // is then created fresh.
            bool tableExists = db.TableExists(EffectiveMappingTableName);
            // Schema changes are wrapped in a transaction only when the config allows metadata
            // changes inside one. Otherwise they run with no commit or rollback.
            if (sqlDatabaseConfig.AllowMetadataChangesInTransaction)
                db.StartTransaction();
            try
            {
                try
                {
                    query = db.GetExecQuery();
                    if (tableExists)
                    {
                        query.AssignSqlText(sqlDatabaseConfig.GetDropTableQuery(Config.QuoteName(EffectiveMappingTableName)));
                        query.ExecSql();
                    }
                    // Builds CREATE TABLE <mapping table> (ID <int type>, <column> <mapping type>
                    // NOT NULL, PRIMARY KEY (ID)). Both names are quoted, and both types come from
                    // the mappers' ColumnType(-1).
                    query.AssignSqlText(String.Format(CultureInfo.InvariantCulture, @"CREATE TABLE {0} (ID {1}, {2} {3} NOT NULL, PRIMARY KEY (ID))"
                                                      , Config.QuoteName(EffectiveMappingTableName)
                                                      , int32Mapper.ColumnType(-1)
                                                      , Config.QuoteName(ColumnName)
                                                      , mappingMapper.ColumnType(-1)));
                    query.ExecSql();
                    if (sqlDatabaseConfig.AllowMetadataChangesInTransaction)
                        db.Commit();
                }
                catch
                {
                    if (sqlDatabaseConfig.AllowMetadataChangesInTransaction)
                        db.RollBack();
                    throw;
                }
            }
            finally
            {
                db.ReleaseExecQuery(query);
            }

            // The registry update runs only when the tables table exists, and always in its own
            // transaction.
            if (db.TableExists(EffectiveTableTableName))
            {
                db.StartTransaction();
                try
                {
                    try
                    {
                        query = db.GetExecQuery();
                        // The name is deleted before it is inserted, so the registry keeps exactly
                        // one row for this table however often the mapping is saved.
                        query.AssignSqlText(String.Format(CultureInfo.InvariantCulture
                                                        , @"DELETE FROM {0} WHERE {1} = :tablename"
                                                        , Config.QuoteName(EffectiveTableTableName)
                                                        , Config.QuoteName(TABLESTABLE_COLUMNNAME)));
                        IDataParameter tableNameParam = query.ParamByName("tablename");
                        stringMapper.ValueToParameter(EffectiveMappingTableName, tableNameParam);
                        query.ExecSql();
                        query.AssignSqlText(String.Format(CultureInfo.InvariantCulture, @"INSERT INTO {0} ({1}) VALUES (:tablename)"
                                                        , Config.QuoteName(EffectiveTableTableName)
                                                        , Config.QuoteName(TABLESTABLE_COLUMNNAME)));
                        // The parameter is looked up again because the statement text has been
                        // replaced.
                        tableNameParam = query.ParamByName("tablename");
                        stringMapper.ValueToParameter(EffectiveMappingTableName, tableNameParam);
                        query.ExecSql();
                        db.Commit();
                    }
                    catch
                    {
                        db.RollBack();
                        throw;
                    }
                }
                finally
                {
                    db.ReleaseExecQuery(query);
                }
            }


            ORMappingXmlGenerator generator = new ORMappingXmlGenerator();
            XmlDocument dom = generator.GenerateMappingXml(newMapping);
            object columnValue = null;
            // A text mapper gets the document's OuterXml, and a byte-array mapper gets the bytes
            // that XmlDocument.Save writes. Any other value type is rejected.
            if (mappingMapper.ValueType() == typeof(string))
            {
                columnValue = dom.OuterXml;
            }
            else if (mappingMapper.ValueType() == typeof(byte[]))
            {
                MemoryStream stream = new MemoryStream();
                dom.Save(stream);
                columnValue = stream.ToArray();
            }
            else
                throw new EcoException(PersistenceStringRes.UnknownMapperTypeForOrMappingProvider(mappingMapper.GetType()));

            db.StartTransaction();
            try
            {
                try
                {
                    query = db.GetExecQuery();
                    // All rows are deleted and a single row with ID 0 is inserted in one
                    // transaction. After commit, the table holds exactly the one row that
                    // LoadMappingFromDb reads.
                    query.AssignSqlText(String.Format(CultureInfo.InvariantCulture, @"DELETE FROM {0}", Config.QuoteName(EffectiveMappingTableName)));
                    query.ExecSql();
                    query.AssignSqlText(String.Format(CultureInfo.InvariantCulture, @"INSERT INTO {0} (ID, {1}) VALUES (0, :mapping)", Config.QuoteName(EffectiveMappingTableName), Config.QuoteName(ColumnName)));
                    IDataParameter mappingParam = query.ParamByName("mapping");
                    mappingMapper.ValueToParameter(columnValue, mappingParam);
                    query.ExecSql();
                    db.Commit();
                }
                catch
                {
                    db.RollBack();
                    throw;
                }
            }
            finally
            {
                db.ReleaseExecQuery(query);
            }

            // The stored value is read back through the same path Initialize uses, and its
            // serialized XML is compared with what was written. Any difference throws
            // sFailedToStoreMappingInfo now rather than at the next load.
            XmlTextReader ecoOrMappingReader = LoadMappingFromDb(db, sqlDatabaseConfig);
            XmlDocument checkDocument = new XmlDocument();
            checkDocument.Load(ecoOrMappingReader);
            if (checkDocument.OuterXml != dom.OuterXml)
                throw new EcoException(PersistenceStringRes.sFailedToStoreMappingInfo);
        }

        public void PostEvolveDb(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping)
        {
        }

        public void PostEvolveDbScript(IDatabase db, SqlDatabaseConfig sqlDatabaseConfig, ORMappingDefinition newMapping, IList<string> script)
        {
        }


        /// <summary>
        /// Stores the config so the name expansion uses it. Only the mapping table is listed; the
        /// &lt;Prefix&gt;_TABLES table is not included.
        /// </summary>
        public IList<string> SystemTableNames(SqlDatabaseConfig config)
        {
            m_Config = config;
            IList<string> result = new List<string>();
            result.Add(EffectiveMappingTableName);
            return result;
        }

        #endregion
    }
}
