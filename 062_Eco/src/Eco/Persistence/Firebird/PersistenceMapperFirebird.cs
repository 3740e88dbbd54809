using System;
using System.Data.Common;
using Eco.Persistence.Configuration;
using FirebirdSql.Data.FirebirdClient;

namespace Eco.Persistence
{
    /// <summary>
    /// Persistence mapper for Firebird over FirebirdSql.Data.FirebirdClient; the Firebird reflector
    /// creates it by name and calls InitializeSqlDatabaseConfig.
    /// </summary>
    public sealed class PersistenceMapperFirebird : PersistenceMapperAdo2
    {
        protected override Type ConnectionType()
        {
            return typeof(FbConnection);
        }

        protected override Eco.Persistence.Connection.IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config)
        {
            return new Eco.Persistence.Connection.FirebirdIDatabaseImpl(connection, config);
        }

        /// <summary>
        /// Firebird speaks Interbase's SQL dialect 3 (the Firebird engine flag keys no preset or
        /// mappers), with its own row limit (SELECT FIRST n), no NVARCHAR (strings are VARCHAR in
        /// the database's character set) and byte arrays as BLOB.
        /// </summary>
        public void InitializeSqlDatabaseConfig()
        {
            DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.InterbaseSqlDialect3, SqlDatabaseConfig);
            SqlDatabaseConfig.SqlTopKeyword = "FIRST";
            SqlDatabaseConfig.SetPMapper("System.String", typeof(Eco.Persistence.Default.StringAsVarChar));
            SqlDatabaseConfig.SetPMapper("System.Byte[]", typeof(Eco.Persistence.Firebird.ByteArrayAsBlob));
        }
    }
}
