/*
 * Configures persistence over ODBC. It names OdbcConnection as the connection type, exposes the
 * connection string and connection for design-time editing, and wraps each connection in
 * ODBCDatabaseImpl. Its static constructor adds the ODBC attribute mappers to
 * DatabaseEngineInitializer's list before the class is first used.
 */
using System;
using System.ComponentModel;
using Eco.Persistence.Connection;
using Eco.Persistence.ODBC;
using Eco.Persistence.Configuration;
using System.Data.Common;
using System.Data.Odbc;

namespace Eco.Persistence
{
  public class PersistenceMapperODBC : PersistenceMapperAdo2
    {
        #region Function properties
        /// <summary>
        /// The Editor attribute gives the designer the SQL connection string editor for this
        /// property; get and set only forward to the base.
        /// </summary>
        [System.ComponentModel.Editor("Microsoft.VSDesigner.Data.SQL.Design.SqlConnectionStringEditor, Microsoft.VSDesigner, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
            public override string ConnectionString
        {
            get
            {
                return base.ConnectionString;
            }
            set
            {
                base.ConnectionString = value;
            }
        }

        protected override Type ConnectionType()
        {
            return typeof(OdbcConnection);
        }

        /// <summary>
        /// DefaultValue(null) marks null as the default, so the designer does not serialize an
        /// unset connection.
        /// </summary>
        [DefaultValue(null)]
        public DbConnection Connection
        {
            get
            {
                return base.DbConnection;
            }
            set
            {
                base.DbConnection = value;
            }
        }
        #endregion
		/// <summary>
		/// Each connection gets an ODBCDatabaseImpl, which binds parameters by position to ?
		/// markers and lists only the tables in the connection's database.
		/// </summary>
		protected override Connection.IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config)
		{
			return new ODBCDatabaseImpl(connection, config);
		}

		#region Register attribute types

		static PersistenceMapperODBC()
		{
			attributeMappersRegistered = false;
			RegisterAttributeMappers();
		}

		static bool attributeMappersRegistered;

		/// <summary>
		/// Registers mapping attributes for this datasource
		/// </summary>
		public static void RegisterAttributeMappers()
		{
			// The flag makes repeated calls add nothing, so each mapper is listed once even though
			// the static constructor already calls this.
			if (!attributeMappersRegistered)
			{
				// The byte-array mapper is keyed by the CLR type's full name, "System.Byte[]",
				// while the two string mappers are keyed by their own names.
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.ODBC, typeof(byte[]).FullName, typeof(ByteArrayAsImage)));
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.ODBC, "StringAsText", typeof(StringAsText)));
                DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.ODBC, "StringAsNText", typeof(StringAsNText)));
			}
			attributeMappersRegistered = true;
		}

		#endregion

	}
}
