/*
 * Persistence mapper component for MySQL: it exposes a typed Connection over the base
 * DbConnection, creates MySqlIDatabaseImpl adapters, and registers MySQL attribute mappers. The
 * static constructor registers the mappers before the type is first used. UseInformationSchema is
 * passed to each adapter when it is created and decides how that adapter lists table names.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Eco.Persistence.Configuration;
using MySql.Data.MySqlClient;
using System.Data.Common;
using Eco.Globalization;

namespace Eco.Persistence
{
    [ToolboxItem(true)]
    [Designer("Eco.Persistence.Design.MySqlPersistenceHandleDesigner, Eco.Persistence.MySql.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(IDesigner))]
    public sealed class PersistenceMapperMySql : PersistenceMapperAdo2
    {
        protected override Type ConnectionType()
        {
          return typeof(MySqlConnection);
        }

        #region Connection
        [DefaultValue(null)]
        [LocalizableCategoryAttribute("Eco.Persistence.PersistenceStringRes", "sCategoryPersistence")]
        [LocalizableDescriptionAttribute("Eco.Persistence.PersistenceStringRes", "sPropertyConnection")]
        public MySqlConnection Connection
        {
            get
            {
                // Yields null when the base connection is not a MySqlConnection.
                return this.DbConnection as MySqlConnection;
            }
            set
            {
                this.DbConnection = value;
            }
        }
        #endregion

        /// <summary>
        /// Each adapter captures UseInformationSchema at creation; a later change only affects
        /// adapters created afterwards.
        /// </summary>
        protected override Eco.Persistence.Connection.IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config)
        {
          return new Eco.Persistence.Connection.MySqlIDatabaseImpl(connection as MySqlConnection, config, UseInformationSchema);
        }

        private bool m_UseInformationSchema = false;

        public PersistenceMapperMySql()
            :base()
        { }

        public bool UseInformationSchema
        {
            get { return m_UseInformationSchema; }
            set { m_UseInformationSchema = value; }
        }

        /// <summary>
        /// Runs before the type is first used, so the mappers are in the list before any instance
        /// maps anything.
        /// </summary>
        static PersistenceMapperMySql()
        {
            attributeMappersRegistered = false;
            RegisterAttributeMappers();
        }
        private static bool attributeMappersRegistered;

        /// <summary>
        /// Public so it can be called directly; the flag makes calls after the first do nothing.
        /// </summary>
        public static void RegisterAttributeMappers()
        {
            if (!attributeMappersRegistered)
            {
                // These three are keyed to the mysql engine by type name or by mapper name.
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DatabaseEngineInitializer.mysql, "System.Byte[]", typeof(Eco.Persistence.MySql.MysClient.ByteArrayAsBlob)));
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DatabaseEngineInitializer.mysql, "StringAsText", typeof(Eco.Persistence.MySql.MysClient.StringAsLongText)));
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DatabaseEngineInitializer.mysql, "System.Int64", typeof(Eco.Persistence.MySql.MysClient.Int64AsBigInt)));


                // The Unicode string mappers are keyed to DataBaseEngine.MySqlUnicode rather than
                // the mysql engine used above.
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.MySqlUnicode, "StringAsUnicode", typeof(Eco.Persistence.MySql.MysClient.StringAsUnicodeVarChar)));
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.MySqlUnicode, "StringAsUnicodeText", typeof(Eco.Persistence.MySql.MysClient.StringAsUnicodeText)));

            }
            // Set outside the if, so it is true after any call.
            attributeMappersRegistered = true;
        }
    }

}
