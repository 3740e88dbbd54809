/*
 * Describes a MySQL 5 setup option that shares the MySQL 4 option's mapper type but fills a
 * SqlDatabaseConfig with MySql5Mys engine settings instead.
 */
using Eco.Persistence.Configuration;
using Eco.Persistence;

namespace Eco.Persistence.Design
{
  class MySql5Configurator : IMapperVerbConfigurator
  {
    public string Caption()
    {
      return PersistenceStringRes.sMySql5Setup;
    }

    public object PersistenceMapperType()
    {
      return typeof(Eco.Persistence.PersistenceMapperMySql);
    }

    public void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig)
    {
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.MySql5Mys, sqlDatabaseConfig);
    }

    public bool IsVerbFor(System.ComponentModel.Component component)
    {
      // Offered for any component, since the argument is never examined.
      return true;
    }
  }
}
