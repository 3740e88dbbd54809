/*
 * Ties the PostgreSQL support together for design time and run time. It reports NpgsqlConnection
 * as its connection type, exposes the connection and the information-schema switch as properties,
 * and when a database is requested builds a PostgreSQLIDatabaseImpl carrying the switch's current
 * value. Its static constructor registers the PostgreSQL attribute mappers in
 * DatabaseEngineInitializer.AttributeMapperList before the class is first used, keying each by a
 * type name or a mapper name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Drawing;
using Eco.Globalization;
using Npgsql;
using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.Persistence.Configuration;
using NorviRen.Persistence.PostgreSQL;

namespace NorviRen.Persistence
{
	/// <summary>
	/// These attributes let a visual designer place the mapper in its toolbox with its own bitmap
	/// and open it with the named designer.
	/// </summary>
	[ToolboxBitmap(typeof (PersistenceMapperPostgreSQL), "NorviRen.Persistence.PersistenceMapperPostgreSQL.bmp")]
	[Designer("NorviRen.Persistence.Design.PostgreSQLPersistenceHandleDesigner, NorviRen.Persistence.PostgreSQL.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof (IDesigner))]
	[ToolboxItem(true)]
	public sealed class PersistenceMapperPostgreSQL : PersistenceMapperAdo2
	{
		/// <summary>
		/// Process-wide guard shared by the static constructor and RegisterAttributeMappers so the
		/// list gets these entries at most once.
		/// </summary>
		private static bool attributeMappersRegistered;
		/// <summary>
		/// Defaults to true, so new mappers list tables through INFORMATION_SCHEMA unless switched
		/// off.
		/// </summary>
		private bool m_UseInformationSchema = true;

		protected override Type ConnectionType()
		{
			return typeof (NpgsqlConnection);
		}

		[LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.PersistenceStringRes", "sPropertyConnection")]
		[DefaultValue(null)]
		public NpgsqlConnection Connection
		{
			get
			{
				// The as cast means a connection of any other type set through the base reads back
				// as null here.
				return this.DbConnection as NpgsqlConnection;
			}
			set
			{
				this.DbConnection = value;
			}
		}

		protected override IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config)
		{
			// The flag is copied when the database object is built, so changing
			// UseInformationSchema later only affects databases created afterwards.
			return new PostgreSQLIDatabaseImpl(connection as NpgsqlConnection, config, this.UseInformationSchema);
		}

		public bool UseInformationSchema
		{
			get
			{
				return this.m_UseInformationSchema;
			}
			set
			{
				this.m_UseInformationSchema = value;
			}
		}

		/// <summary>
		/// The runtime runs this once, before the first use of the class, so the mappers are
		/// registered before any database is created through it.
		/// </summary>
		static PersistenceMapperPostgreSQL()
		{
			PersistenceMapperPostgreSQL.attributeMappersRegistered = false;
			PersistenceMapperPostgreSQL.RegisterAttributeMappers();
		}

		public static void RegisterAttributeMappers()
		{
			// Calls after the first add nothing, which keeps duplicate entries out of the shared
			// list when this public method is called again.
			if (!PersistenceMapperPostgreSQL.attributeMappersRegistered)
			{
				// Each entry pairs the PostgreSQL engine with a key, either a .NET type name or a
				// mapper name, and the mapper class that serves it.
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "System.Byte[]", typeof (ByteArrayAsBlob)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "StringAsText", typeof (StringAsText)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "System.Int64", typeof (Int64AsBigInt)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "StringAsUnicode", typeof (StringAsUnicodeVarChar)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "StringAsUnicodeText", typeof (StringAsUnicodeText)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "System.DateTime", typeof (DateTimeAsDateTime)));
				// The namespace is written out so these entries use the Eco.Persistence.Default
				// classes.
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "System.String", typeof (Eco.Persistence.Default.StringAsVarChar)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "Enum", typeof (Eco.Persistence.Default.GenericEnumAsVarChar)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "Eco.ObjectRepresentation.DynamicEnumString", typeof (Eco.Persistence.Default.GenericEnumAsVarChar)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "AutoInc", typeof (Int32AsAutoInc)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "smallint", typeof (SmallIntAsInt16)));
				// This key is served by a StringAsVarChar class, so the StringAsChar class among
				// the PostgreSQL mappings is not what it selects.
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "StringAsChar", typeof (StringAsVarChar)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "StringAsVarChar", typeof (StringAsVarChar)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "BooleanAsBoolean", typeof (BooleanAsBoolean)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "Date", typeof (DateAsDate)));
				// Both decimal keys map to subclasses whose column types cap the precision at 38.
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "DecimalAsDecimal", typeof (DecimalAsDecimalPostgre)));
				DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.PostgreSQL, "DecimalAsNumeric", typeof (DecimalAsNumericPostgre)));
			}
			PersistenceMapperPostgreSQL.attributeMappersRegistered = true;
		}
	}
}
