/*
 * Describes a MySQL 4 setup option: its caption, the PersistenceMapperMySql type it targets, and
 * how it fills a SqlDatabaseConfig with MySql4Mys engine settings.
 */
using Eco.Persistence.Configuration;
using Eco.Persistence;

namespace Eco.Persistence.Design 
{
  class MySql4Configurator : IMapperVerbConfigurator
  {
    public string Caption()
    {
      return PersistenceStringRes.sMySql4Setup;
    }

    public object PersistenceMapperType()
    {
      return typeof(Eco.Persistence.PersistenceMapperMySql);
    }

    public void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig)
    {
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.MySql4Mys, sqlDatabaseConfig);
    }

    public bool IsVerbFor(System.ComponentModel.Component component)
    {
      // Offered for any component, since the argument is never examined.
      return true;
    }
  }
}
