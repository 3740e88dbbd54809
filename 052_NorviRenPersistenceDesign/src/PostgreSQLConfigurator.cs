/*
 * Configures a persistence mapper for PostgreSQL at design time, reporting the mapper type and
 * passing database settings to the shared engine initializer.
 */
using Eco.Persistence.Configuration;
using Eco.Persistence.Design;
using NorviRen.Persistence.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace NorviRen.Persistence.Design
{
    internal class PostgreSQLConfigurator : IMapperVerbConfigurator
    {
        public string Caption() { return "PostgreSQL setup"; }

        public object PersistenceMapperType() {
            return typeof(PersistenceMapperPostgreSQL);
        }

        public void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig)
        {
            DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.PostgreSQL, sqlDatabaseConfig);
        }

        /// <summary>
        /// Accepts any component, so this configurator applies wherever it is registered.
        /// </summary>
        public bool IsVerbFor(Component component) {
            return true;
        }
    }
}
