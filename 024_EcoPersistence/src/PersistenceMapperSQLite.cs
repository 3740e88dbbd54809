/*
 * Sets up an ADO.NET persistence mapper for SQLite. It names SQLiteConnection as the connection
 * type, hands out SQLiteIDatabaseImpl instances over a given connection, and fills its SQL
 * configuration with SQLite-specific settings at construction. The static initializer first
 * applies the generic SQLite engine settings and then overrides type mappers, row-limit syntax, a
 * table-recreation template for column removal and literal formats.
 */
using System;
using System.Data.Common;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using System.ComponentModel;
using Eco.Globalization;
using Eco.Persistence.SQLite;
using System.Data.SQLite;
using System.Text;

namespace Eco.Persistence {
    [ToolboxItem(true)]
    public sealed class PersistenceMapperSQLite : PersistenceMapperAdo2 {
        /// <summary>
        ///   Creates a new PersistenceMapperSQLite and initializes its SqlDatabaseConfig.
        /// </summary>
        public PersistenceMapperSQLite() {
            this.InitializeSqlDatabaseConfig();
        }

        protected override Type ConnectionType() {
            return typeof(SQLiteConnection);
        }

        [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryPersistence")]
        [LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyConnection")]
        [DefaultValue(null)]
        public new SQLiteConnection Connection {
            get {
                // The as cast yields null both when no connection is set and when the base holds a
                // connection of another type.
                return base.DbConnection as SQLiteConnection;
            }
        
            set {
                base.DbConnection = value;
            }
        }

        protected override IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config) {
            return new SQLiteIDatabaseImpl(connection, config);
        }

        /// <summary>
        ///   Initializes the SqlDatabaseConfig of the persistenceMapper.
        /// </summary>
        public void InitializeSqlDatabaseConfig() {
            InitializeSqlDatabaseConfig(SqlDatabaseConfig);
        }

        public static void InitializeSqlDatabaseConfig(SqlDatabaseConfig config) {
            // Runs first, so every assignment below replaces the generic engine value instead of
            // being overwritten by it.
            DatabaseEngineInitializer.InitializeDbEngineSettings(Eco.Persistence.Configuration.DataBaseEngine.SQLite, config);
            
            //specials for SQLite
            config.SupportsConstraintsInCreateTable = false;

            config.SetPMapper("System.Byte[]", typeof(ByteArrayAsBLOB));
            config.SetPMapper("System.TimeSpan", typeof(Eco.Persistence.Default.TimeSpanAsTimeStamp));
            config.SetPMapper("System.Int32", typeof(Int32AsInteger));
            config.SetPMapper("System.Int64", typeof(Int64AsInteger));
            config.SetPMapper("System.Single", typeof(SingleAsFloat));
            config.SetPMapper("BooleanAsInteger", typeof(BooleanAsInteger));
            // System.Boolean and the BooleanAsInteger key share one mapper, and EcoOrMapping and
            // StringAsText likewise both map to TEXT columns.
            config.SetPMapper("System.Boolean", typeof(BooleanAsInteger));
            config.SetPMapper("AutoInc", typeof(Int32AsAutoInc));
            config.SetPMapper("StringAsText", typeof(StringAsText));
            config.SetPMapper("EcoOrMapping", typeof(StringAsText));
            
            //SqlTop syntax
            config.SqlTopKeyword = "";
            // No keyword is placed after SELECT; row limits are expressed by this trailing suffix,
            // with {0} as the slot for the count.
            config.SqlTopQuerySuffix = "limit {0}";

            StringBuilder updateTableDefBuilder = new StringBuilder();
            // Rebuilds a table without dropped columns by copying the kept columns to a _backup
            // table, dropping and recreating the original with only those columns, copying back,
            // and then dropping the backup. The copy out must come before the first DROP, or the
            // rows are lost.
            updateTableDefBuilder.AppendLine("CREATE TABLE <TableName>_backup(<KeepColumnsForCreate>);");
            updateTableDefBuilder.AppendLine("INSERT INTO <TableName>_backup SELECT <KeepColumns> FROM <TableName>;");
            updateTableDefBuilder.AppendLine("DROP TABLE <TableName>;");
            updateTableDefBuilder.AppendLine("CREATE TABLE <TableName>(<KeepColumnsForCreate>);");
            updateTableDefBuilder.AppendLine("INSERT INTO <TableName> SELECT <KeepColumns> FROM <TableName>_backup;");
            updateTableDefBuilder.AppendLine("DROP TABLE <TableName>_backup;");

            config.DropColumnTemplate = "";
            config.DropIndexTemplate = "";
            config.DropColumnsByRecreateTableTemplate = updateTableDefBuilder.ToString();

            //other specialties
            config.BooleanTrueLiteral = "1";
            // The double-quoted parts are literal single quotes in the .NET format string, so a
            // date is written as eight digits wrapped in quotes, ready to embed in SQL.
            config.DateTimeFormat = "\"'\"yyyyMMdd\"'\"";
            config.DefaultDateTime = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            config.DefaultStringLength = 255;
        }
    }
}
