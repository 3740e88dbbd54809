/*
 * Plugs VistaDB into the Eco ADO persistence layer. The static constructor adds VistaDB column
 * mappers to the shared DatabaseEngineInitializer.AttributeMapperList. Each instance then applies
 * the VistaDB engine settings to its SqlDatabaseConfig and puts its pool into
 * one-connection-per-thread mode. The base mapper receives VistaDBConnection as the connection
 * type and VistaDBIDatabaseImpl as the database wrapper. The static constructor runs before the
 * first instance is built, so the mapper entries are already in the list when an instance
 * configures itself.
 */
using System;
using System.Data.Common;
using System.ComponentModel;
using Eco.Persistence.Connection;
using Eco.Persistence.Configuration;
using VistaDB.Provider;
using NorviRen.Persistence.VistaDB;

namespace Eco.Persistence {
    /// <summary>
    /// PersistenceMapperVistaDB
    /// </summary>
    public class PersistenceMapperVistaDB : PersistenceMapperAdo2 {
        /// <summary>
        /// Runs once per type, before the first instance is created or any static member is used,
        /// so registration comes before every constructor call below.
        /// </summary>
        static PersistenceMapperVistaDB() {
            RegisterAttributeMappers();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PersistenceMapperVistaDB() {
            InitializeSqlDatabaseConfig();
            this.ConnectionPool.EnterOnlyOneDBConnectionPerThreadMode();
        }

        #region Setting up the type of DB we connect to (specifically initializing the sqlDatabaseConfig)
        /// <summary></summary>
        public void InitializeSqlDatabaseConfig() {
            // Passes this mapper's own config to the static overload, which can also apply the
            // VistaDB settings to any other SqlDatabaseConfig.
            InitializeSqlDatabaseConfig(this.SqlDatabaseConfig);
        }

        /// <summary></summary>
        public static void InitializeSqlDatabaseConfig(SqlDatabaseConfig cfg) {
            DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.VistaDB, cfg);
        }
        #endregion


        #region ConnectionString
        /// <summary>
        /// Connection string
        /// </summary>
        public override string ConnectionString {
            get {
                return base.ConnectionString;
            }
            set {
                base.ConnectionString = value;
            }
        }

        /// <summary>
        /// ConnectionType
        /// </summary>
        /// <returns>Type of DbConnection</returns>
        protected override Type ConnectionType() {
            return typeof(VistaDBConnection);
        }

        /// <summary>
        /// Connection
        /// </summary>
        [DefaultValue(null)]
        public DbConnection Connection {
            get {
                return this.DbConnection;
            }
            set {
                this.DbConnection = value;
            }
        }
        #endregion

        #region db implementation-section
        /// <summary>
        /// CreateIDatabase
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <param name="config">Config</param>
        /// <returns>IDatabase</returns>
        protected override IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config) {
            // Every IDatabase this mapper creates is the VistaDB subclass, which reads table names
            // from the TABLES schema and rewrites command parameter names to an '@' prefix.
            return new VistaDBIDatabaseImpl(connection, config);
        }
        #endregion

        #region Register attributemappers

        /// <summary>
        /// Guards RegisterAttributeMappers so the shared list receives the VistaDB entries only
        /// once, even when it is called again after the static constructor.
        /// </summary>
        private static bool attributeMappersRegistered = false;

        /// <summary>
        /// Registers the attribute mappers for VistaDB
        /// </summary>
        public static void RegisterAttributeMappers() {
            if(!attributeMappersRegistered) {
                // Each entry pairs a key with a mapper class for the VistaDB engine: byte arrays
                // go to IMAGE columns, and the two named string mappers go to TEXT and NTEXT.
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.VistaDB, "System.Byte[]", typeof(ByteArrayAsImage)));
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.VistaDB, "StringAsText", typeof(StringAsText)));
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.VistaDB, "StringAsNText", typeof(StringAsNText)));

                // The EcoOrMapping key reuses StringAsNText, so columns mapped under it are
                // created as NTEXT.
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.VistaDB, "EcoOrMapping", typeof(StringAsNText)));

                //Correct mapping for unicode strings.
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.VistaDB, "StringAsNVarCharMax", typeof(StringAsNVarCharMax)));
            }
            // Set after the block, so it is true after the first call; a second call adds nothing
            // and no duplicate entries appear.
            attributeMappersRegistered = true;
        }
        #endregion
    }
}
