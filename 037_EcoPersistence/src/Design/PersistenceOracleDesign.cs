/*
 * Adds Oracle support to the design-time persistence handle tooling. The designer's static
 * constructor runs once, before the designer is first used, and registers the Oracle attribute
 * mappers, an Oracle configurator and a connection validator. Each newly placed component is then
 * initialized through that same configurator type, which applies OracleClient engine settings to
 * the SQL database configuration. The validator adds a hint for any OracleConnection whose
 * connection string is empty.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.Data.OracleClient;

using Eco.Handles.Design;

using Eco.Persistence.Configuration;

namespace Eco.Persistence.Design {
    internal class OracleConfiguratorOracleClient : IMapperVerbConfigurator {
        public String Caption() { return PersistenceStringRes.sOracleSetup; }
        public Object PersistenceMapperType() { return typeof(PersistenceMapperOracle); }
        public void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig) {
            DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.OracleClient, sqlDatabaseConfig);
        }
        /// <summary>
        /// Returns true for any component, so this configurator is offered whatever component is
        /// passed.
        /// </summary>
        public Boolean IsVerbFor(Component component) { return true; }
    } //class OracleConfiguratorOracleClient

    public class OraclePersistenceHandleDesigner : PersistenceHandleDesigner {
        static OraclePersistenceHandleDesigner() {
            PersistenceMapperOracle.RegisterAttributeMappers();
            RegisterConfigurators();
            RegisterValidators();
        }

        private static void RegisterValidators() {
            FormValidator.Registry.Add(new PMapperOracleValidator());
        }


        private static void RegisterConfigurators() {
            PersistenceHandleDesigner.RegisterConfigurator(new OracleConfiguratorOracleClient());
        }

        public override void InitializeNewComponent(IDictionary defaultValues) {
            base.InitializeNewComponent(defaultValues);
            InitializeComponent(new OracleConfiguratorOracleClient());
        }


    } //class OraclePersistenceHandleDesigner

    /// <exclude/>
	public class PMapperOracleValidator : IFormValidator
	{
		public void ValidateComponent(FormValidatorArgs args)
		{
            OracleConnection oracleConnection = args.Component as OracleConnection;
            // Components that are not OracleConnection instances are ignored. An empty connection
            // string only adds a hint and does not reject the component.
            if (oracleConnection!=null) 
                if (oracleConnection.ConnectionString.Length == 0) args.Report.AddHint(oracleConnection, PersistenceStringRes.ConnectionStringNotSet);
		}

	}


} //Eco.Persistence.Design
