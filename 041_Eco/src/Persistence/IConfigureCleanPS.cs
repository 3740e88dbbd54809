using System.Collections.Generic;

namespace Eco.Persistence
{
  /// <summary>
  /// Decides which existing tables are dropped when a database schema is created anew.
  /// </summary>
  public interface IConfigureCleanPS
  {
    /// <summary>
    /// Adds names of system tables that are dropped like the tables of the model.
    /// </summary>
    void InstallExternalSystemTables(IList<string> tableNames);
    /// <summary>
    /// Returns, out of allTables, the names of the tables to drop; knownTables are the tables of
    /// the model, SQLTables the system tables of the persistence mapper.
    /// </summary>
    IList<string> DetermineTablesToDelete(IList<string> allTables, IList<string> knownTables, IList<string> SQLTables);
  }
}
