using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Eco.Exceptions;
using Eco.Persistence;

namespace Eco.Windows.Forms
{
  /// <summary>
  /// Decides, when a database schema is created anew, which existing tables are dropped: those of the
  /// model and the mapper's system tables. When the database holds any of them the user is asked
  /// first; No aborts the generation (UserAbortException).
  /// </summary>
  public class FormBasedConfigureCleanPS : IConfigureCleanPS
  {
    private readonly IServiceProvider m_ServiceProvider;
    private readonly IConfigureCleanPS m_Rule = new DefaultCleanPsConfig(false);

    public FormBasedConfigureCleanPS(IServiceProvider serviceProvider)
    {
      m_ServiceProvider = serviceProvider;
    }

    public void InstallExternalSystemTables(IList<string> tableNames)
    {
      m_Rule.InstallExternalSystemTables(tableNames);
    }

    public IList<string> DetermineTablesToDelete(IList<string> allTables, IList<string> knownTables, IList<string> SQLTables)
    {
      IList<string> toDelete = m_Rule.DetermineTablesToDelete(allTables, knownTables, SQLTables);
      if (toDelete.Count == 0)
        return toDelete;
      string message = FormsStringRes.sTablesWillBeDropped(string.Join(", ", new List<string>(toDelete).ToArray()));
      IUIService uiService = m_ServiceProvider == null ? null : m_ServiceProvider.GetService(typeof(IUIService)) as IUIService;
      DialogResult answer = uiService != null
        ? uiService.ShowMessage(message, FormsStringRes.sGenerateDatabase, MessageBoxButtons.YesNo)
        : MessageBox.Show(message, FormsStringRes.sGenerateDatabase, MessageBoxButtons.YesNo);
      if (answer != DialogResult.Yes)
        throw new UserAbortException();
      return toDelete;
    }
  }
}
