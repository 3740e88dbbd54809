/*
 * Five configurators each pair a caption with the PersistenceMapperSqlServer type and a
 * DataBaseEngine value, which ConfigureBackend passes with the given SqlDatabaseConfig to
 * DatabaseEngineInitializer.InitializeDbEngineSettings. They differ only in caption and engine
 * value. IsVerbFor returns true in all five, so none filters by component. The designer registers
 * all five, and uses SQLServerConfiguratorSqlClient as the default setup for new and invalid
 * handles.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Eco.Persistence.Design;
using Eco.Handles.Design;


namespace Eco.Persistence.Design
{
	internal class SQLServerConfiguratorSqlClient:IMapperVerbConfigurator
	{
		public string Caption()
		{
			return PersistenceStringRes.sSqlServerSetup;
		}

		public object PersistenceMapperType()
		{
			return typeof(PersistenceMapperSqlServer);
		}

		public void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig)
		{
			// The engine value is the only thing that sets this configurator's backend setup apart
			// from the other four.
			DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.SqlServerSqlClient,sqlDatabaseConfig);
		}

		public bool IsVerbFor(Component component)
		{
			// Returning true offers this configurator for any component, including null.
			return true;
		}
	}

	internal class SQLServer7ConfiguratorSqlCe:IMapperVerbConfigurator
	{
		public string Caption()
		{
			// Unlike the other captions, this one is a literal rather than a PersistenceStringRes
			// resource.
			return "SqlCe";
		}

		public object PersistenceMapperType()
		{
			// The same mapper type as the SqlClient variants, even though the engine differs.
			return typeof(PersistenceMapperSqlServer);
		}

		public void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig)
		{
			DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.SqlCe,sqlDatabaseConfig);
		}

		public bool IsVerbFor(Component component)
		{
			return true;
		}
	}

	internal class SQLServer7ConfiguratorSqlClient:IMapperVerbConfigurator
	{
		public string Caption()
		{
			return PersistenceStringRes.sSqlServer7Setup;
		}

		public object PersistenceMapperType()
		{
			return typeof(PersistenceMapperSqlServer);
		}

		public void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig)
		{
			DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.SqlServer7SqlClient,sqlDatabaseConfig);

		}

		public bool IsVerbFor(Component component)
		{
			return true;
		}
	}

	internal class SQLServerConfiguratorSqlClientMBCS:IMapperVerbConfigurator
	{
		public string Caption()
		{
			return PersistenceStringRes.sSqlServerMBCSSetup;
		}

		public object PersistenceMapperType()
		{
			return typeof(PersistenceMapperSqlServer);
		}

		public void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig)
		{
			DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.SqlServerMBCSSqlClient,sqlDatabaseConfig);

		}

		public bool IsVerbFor(Component component)
		{
			return true;
		}
	}

	internal class SQLServer7ConfiguratorSqlClientMBCS:IMapperVerbConfigurator
	{
		public string Caption()
		{
			return PersistenceStringRes.sSqlServer7MBCSSetup;
		}

		public object PersistenceMapperType()
		{
			return typeof(PersistenceMapperSqlServer);
		}

		public void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig)
		{
			DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.SqlServer7MBCSSqlClient,sqlDatabaseConfig);
		}

		public bool IsVerbFor(Component component)
		{
			return true;
		}
	}


}
