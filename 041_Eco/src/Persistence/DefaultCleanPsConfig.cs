/*
 * Decides which database tables a clean-up run removes, comparing names case-insensitively by
 * upper-casing them with the invariant culture. Names registered through
 * InstallExternalSystemTables build up in m_SystemTables and are merged into the SQL table list on
 * each DetermineTablesToDelete call, so they must be registered before that call to count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;
namespace Eco.Persistence
{
  public sealed class DefaultCleanPsConfig : IConfigureCleanPS
  {
    /// <summary>
    /// When true, DetermineTablesToDelete returns every non-null name in allTables, whatever the
    /// other lists hold.
    /// </summary>
    bool m_DeleteUnknowTables;
    public DefaultCleanPsConfig(bool deleteUnknowTables)
    {
      m_DeleteUnknowTables = deleteUnknowTables;
    }
    /// <summary>
    /// Names are stored as given and are only trimmed and upper-cased when DetermineTablesToDelete
    /// reads them; installing the same name twice stores it twice.
    /// </summary>
    IList<string> m_SystemTables = new List<string>();
    void IConfigureCleanPS.InstallExternalSystemTables(IList<string> tableNames)
    {
      if (tableNames == null)
        throw new ArgumentNullException("tableNames");
      foreach (var x in tableNames)
        if (x != null)
          m_SystemTables.Add(x);
    }


    IList<string> IConfigureCleanPS.DetermineTablesToDelete(IList<string> allTables, IList<string> knownTables, IList<string> SQLTables)
    {
      IList<string> toDeleteList = new List<string>();

      IList<string> knownTables2 = new List<string>();
      IList<string> SQLTables2 = new List<string>();

      if (knownTables == null)
        throw new ArgumentNullException("knownTables");
      if (SQLTables == null)
        throw new ArgumentNullException("SQLTables");
      if (allTables == null)
        throw new ArgumentNullException("allTables");

      foreach (var x in knownTables)
        if (x != null)
          knownTables2.Add(x.ToUpper(System.Globalization.CultureInfo.InvariantCulture));

      foreach (var x in SQLTables)
        if (x != null)
          SQLTables2.Add(x.ToUpper(System.Globalization.CultureInfo.InvariantCulture));

      foreach (var x in m_SystemTables)
      {
        if (x == null)
          continue;
        var table = x.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Trim();
        // Skipping names already present keeps a system table from being listed twice.
        if (!SQLTables2.Contains(table))
          SQLTables2.Add(table);
      }
      foreach (var x in allTables)
      {
        if (x == null)
          continue;
        var table = x.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
        // Example: with allTables ["Foo","Bar"], knownTables ["foo"] and the flag false, only
        // "FOO" is returned, upper-cased rather than in its original casing; allTables entries are
        // not trimmed, while system table names are.
        if ((knownTables2.Contains(table) || SQLTables2.Contains(table)) || m_DeleteUnknowTables)
        {
          toDeleteList.Add(table);
        }
      }
      return toDeleteList;
    }
  }
}
