/*
 * Registers the Oracle column mappers for strings, byte arrays and the two text mapping names in a
 * shared mapper list, and binds the Ado2 persistence mapper to Oracle. The static constructor runs
 * the registration once, before the type is first used, and a static flag stops a later explicit
 * call from adding the same entries again. The Connection property reads and writes the base
 * DbConnection as an OracleConnection. The IDatabase it creates wraps the connection in
 * OracleIDatabaseImpl.
 */
using System;
using System.Data.Common;
using System.Data.OracleClient;
using System.Drawing;
using Eco.Globalization;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;

namespace Eco.Persistence
{
    /// <summary>
    /// Oracle-specific persistence mapper.
    /// </summary>
    [ToolboxBitmap(typeof(PersistenceMapperOracle), "Eco.Persistence.PersistenceMapperOracle.bmp")]
    [System.ComponentModel.Designer("Eco.Persistence.Design.OraclePersistenceHandleDesigner, Eco.Persistence.Oracle.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(System.ComponentModel.Design.IDesigner))]
    [System.ComponentModel.ToolboxItem(true)]
    public sealed class PersistenceMapperOracle : PersistenceMapperAdo2
    {
        /// <summary>
        /// Set after the first registration; without it, a public call after type initialisation
        /// would append duplicate definitions to the shared list.
        /// </summary>
        private static bool attributeMappersRegistered = false;

        static PersistenceMapperOracle()
        {
            RegisterAttributeMappers();
        }

        /// <summary>
        /// Registers the Oracle attribute mappers for System.String, Byte[], StringAsText and StringAsUnicodeText
        /// </summary>
        public static void RegisterAttributeMappers()
        {
            if (!attributeMappersRegistered)
            {

                // The first two entries are keyed by CLR type full name, while the last two are
                // keyed by the mapping names "StringAsText" and "StringAsUnicodeText".
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleClient, typeof(System.String).FullName, typeof(OracleClient.StringAsVarChar2)));

                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleClient, typeof(System.Byte[]).FullName, typeof(OracleClient.ByteArrayAsBlob)));

                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleClient, "StringAsText", typeof(OracleClient.StringAsClob)));

                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleClient, "StringAsUnicodeText", typeof(OracleClient.StringAsNClob)));
            }
            attributeMappersRegistered = true;
        }


        /// <summary>
        /// Returns the type of the Oracle connection used by this mapper.
        /// </summary>
        protected override Type ConnectionType()
        {
            return typeof(OracleConnection);
        }

        /// <summary>
        /// An OracleConnection object to bind the persistence mapper to.
        /// </summary>
        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"),
        LocalizableDescription(typeof(PersistenceStringRes), "sPropertyConnection"),
        System.ComponentModel.DefaultValue(null)]
        public new OracleConnection Connection
        {
            // The as-cast yields null when the stored DbConnection is not an OracleConnection.
            get { return DbConnection as OracleConnection; }
            set { DbConnection = value; }
        }

        /// <summary>
        /// Internal implementation of CreateIDatabase from Ado2PersistenceMapper.
        /// </summary>
        protected override IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config)
        {
            // Each call builds a new wrapper around the given connection and config.
            return new OracleIDatabaseImpl(connection, config);
        }
    }
}
