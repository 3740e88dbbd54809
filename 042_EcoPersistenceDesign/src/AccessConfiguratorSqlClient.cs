/*
 * Provides a design-time mapper verb that offers the Access setup caption, targets the SQL Server
 * persistence mapper type, and fills a database config with the AccessSqlClient engine settings.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using System.ComponentModel;
using Eco.Persistence;
using Eco.Persistence.Design;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Design
{
  class AccessConfiguratorSqlClient : IMapperVerbConfigurator
  {
    public string Caption()
    {
      return PersistenceStringRes.sAccessSetup;
    }

    public object PersistenceMapperType()
    {
      return typeof(PersistenceMapperSqlServer);
    }

    public void ConfigureBackend(SqlDatabaseConfig sqlDatabaseConfig)
    {
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.AccessSqlClient, sqlDatabaseConfig);
    }

    /// <summary>
    /// Returns true for any component, so this verb is offered no matter which component is
    /// selected.
    /// </summary>
    public bool IsVerbFor(Component component)
    {
      return true;
    }
  }
}
