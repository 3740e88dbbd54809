/*
 * Configures persistence against SQL Server through ADO.NET. It supplies SqlConnection as the
 * connection type and builds a SqlIDatabaseImpl whenever the base mapper asks for a database. The
 * static constructor fills the process-wide attribute mapper list before any instance is used,
 * pairing each SQL Server engine variant with the column mapper classes from the SqlClient
 * namespace. Designer attributes expose the connection string, an optional existing connection and
 * a Compact flag as component properties.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing;

using Eco.Globalization;

namespace Eco.Persistence
{
	[ToolboxBitmap(typeof(PersistenceMapperSqlServer), "Eco.Persistence.PersistenceMapperSqlServer.bmp")]
	[ToolboxItem(true)]
	[Designer("Eco.Persistence.Design.SqlServerPersistenceHandleDesigner, Eco.Persistence.SqlServer.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(System.ComponentModel.Design.IDesigner))]
    public class PersistenceMapperSqlServer : PersistenceMapperAdo2
	{
		/// <summary>
		/// Guards RegisterAttributeMappers so the shared list receives the SQL Server entries once
		/// per process, whether the static constructor or an explicit call comes first.
		/// </summary>
		private static bool attributeMappersRegistered = false;

		public PersistenceMapperSqlServer() 
		{
		}

		/// <summary>
		/// Specify the database server, username and password in the connection string format:<code>
		/// Data Source=YourServer;Initial Catalog=YourDatabase;User ID=YourUsername;Password=YourPassword; Min Pool Size=0;Max Pool Size=100;Pooling=True
		/// </code>
		/// </summary>
		[Editor("Microsoft.VSDesigner.Data.SQL.Design.SqlConnectionStringEditor, Microsoft.VSDesigner, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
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

		/// <summary>
		/// Reports SqlConnection as the ADO.NET connection class the base mapper works with.
		/// </summary>
		protected override Type ConnectionType()
		{
			return typeof(SqlConnection);
		}

		/// <summary>
		/// Exposes the base DbConnection so a connection created elsewhere can be assigned. Reads
		/// and writes go straight through to the base property.
		/// </summary>
		[LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence")]
		[LocalizableDescription(typeof(PersistenceStringRes), "sPropertyConnection")]
		[DefaultValue(null)]
		public DbConnection Connection
		{
			get
			{
				return DbConnection;
			}
			set
			{
				DbConnection = value;
			}
		}
 
		/// <summary>
		/// Marks the target as SQL Server Compact. Setting it to true forces the base
		/// CommandTimeout to 0. Setting it back to false leaves the timeout at 0 and does not
		/// restore an earlier value.
		/// </summary>
		[DefaultValue(false)]
		public bool IsSQLCe
		{
			get
			{
				return _isSQLCe;
			}
			set
			{
				_isSQLCe = value;
				if (_isSQLCe)
				{
					base.CommandTimeout = 0;
				}
			}
		}


		/// <summary>
		/// Factory hook for the base mapper. Every database handle it returns is a
		/// SqlIDatabaseImpl, which handles both SqlClient and Compact connections.
		/// </summary>
		protected override Eco.Persistence.Connection.IDatabase InternalCreateIDatabase(DbConnection connection, Eco.Persistence.Configuration.SqlDatabaseConfig config)
		{
			return new Eco.Persistence.Connection.SqlIDatabaseImpl(connection, config);
		}

		/// <summary>
		/// Backing field for IsSQLCe; only its setter writes it.
		/// </summary>
		private bool _isSQLCe = false;

		/// <summary>
		/// Runs once per process, before the first instance is created or any static member is
		/// used. This means the mapper list already holds the SQL Server entries by then.
		/// </summary>
		static PersistenceMapperSqlServer() 
		{
			RegisterAttributeMappers();
		}

		/// <summary>
		/// Public so the mappings can be registered without creating a mapper; once the first call
		/// has run, later calls add nothing. Each entry pairs an engine with a key and the mapper
		/// class used for it. The key is either a CLR type name such as System.Byte[] or a mapper
		/// name such as StringAsText.
		/// </summary>
		public static void RegisterAttributeMappers()
		{
			if (!attributeMappersRegistered)
			{
				// Plain SqlServer engine: byte arrays are stored as IMAGE, and each text mapper
				// name resolves to its own class. So StringAsText yields TEXT columns and
				// StringAsNText yields NTEXT.
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer, "System.Byte[]", typeof(Eco.Persistence.SqlServer.SqlClient.ByteArrayAsImage)));

				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer, "StringAsText", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsText)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer, "StringAsNText", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNText)));

				// SqlServerSaveOldBinary keeps IMAGE for byte arrays and adds the EcoOrMapping and
				// StringAsNVarCharMax keys. EcoOrMapping is stored as NTEXT.
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServerSaveOldBinary, "System.Byte[]", typeof(Eco.Persistence.SqlServer.SqlClient.ByteArrayAsImage)));

				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServerSaveOldBinary, "StringAsText", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsText)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServerSaveOldBinary, "StringAsNText", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNText)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServerSaveOldBinary, "EcoOrMapping", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNText)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServerSaveOldBinary, "StringAsNVarCharMax", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNVarCharMax)));

				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2008, "System.Byte[]", typeof(Eco.Persistence.SqlServer.SqlClient.ByteArrayAsImage)));

				// From SqlServer2008 on, the StringAsText key resolves to StringAsNText, so a
				// model that asks for TEXT gets an NTEXT column instead.
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2008, "StringAsText", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNText)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2008, "StringAsNText", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNText)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2008, "EcoOrMapping", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNText)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2008, "StringAsNVarCharMax", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNVarCharMax)));

				// SqlServer2012 maps plain System.String to
				// StringAsNVarChar510, which gives NVARCHAR(510) columns, not NVARCHAR(MAX).
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2012, "System.Byte[]", typeof(Eco.Persistence.SqlServer.SqlClient.ByteArrayAsImage)));

				// SqlServer2012 repeats the 2008 entries; its only addition is the System.String
				// entry below.
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2012, "StringAsText", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNText)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2012, "StringAsNText", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNText)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2012, "EcoOrMapping", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNText)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2012, "StringAsNVarCharMax", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNVarCharMax)));
				Eco.Persistence.Configuration.DatabaseEngineInitializer.AttributeMapperList.Add(new Eco.Persistence.Configuration.MapperDefinition(Eco.Persistence.Configuration.DataBaseEngine.SqlServer2012, "System.String", typeof(Eco.Persistence.SqlServer.SqlClient.StringAsNVarChar510)));
			}
			attributeMappersRegistered = true;
		}
	}
}
