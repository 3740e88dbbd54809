/*
 * The static constructor runs once per type, before the first designer use. It registers the
 * attribute mappers, the five configurators and the validator. New components are set up with the
 * SqlClient configurator. Components that already exist get a deferred check on the next
 * Application.Idle, which re-initializes them only when their config is invalid.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Eco.Handles.Design;


namespace Eco.Persistence.Design
{
	public class SqlServerPersistenceHandleDesigner : PersistenceHandleDesigner
	{
		static SqlServerPersistenceHandleDesigner()
		{
			PersistenceMapperSqlServer.RegisterAttributeMappers();
			RegisterConfigurators();
			RegisterValidators();
		}

		static void RegisterValidators()
		{
			FormValidator.Registry.Add(new PMapperSqlServerValidator());
		}


		static void RegisterConfigurators()
		{
			RegisterConfigurator(new SQLServerConfiguratorSqlClient());
			RegisterConfigurator(new SQLServer7ConfiguratorSqlClient());
			RegisterConfigurator(new SQLServerConfiguratorSqlClientMBCS());
			RegisterConfigurator(new SQLServer7ConfiguratorSqlClientMBCS());
			RegisterConfigurator(new SQLServer7ConfiguratorSqlCe());
		}

		public SqlServerPersistenceHandleDesigner()
		{
		}

		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			base.InitializeComponent(new SQLServerConfiguratorSqlClient());
		}

		public void CheckInitialize(object sender, EventArgs e)
		{
			// Unsubscribing first makes the check run once for each Initialize call, not on every
			// idle.
			System.Windows.Forms.Application.Idle -= new EventHandler(CheckInitialize);
			// Components that are not a PersistenceMapperDb are left untouched.
			if (Component is PersistenceMapperDb)
				if (!((PersistenceMapperDb)Component).SqlDatabaseConfig.ConfigValid)
					base.InitializeComponent(new SQLServerConfiguratorSqlClient());
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			// Subscribing defers the validity check until the application next goes idle, rather
			// than running it inside Initialize.
			System.Windows.Forms.Application.Idle+=new EventHandler(CheckInitialize);
		}
	}
}
