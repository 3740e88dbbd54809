/*
 * Compares the database schema with the model through an evolutor taken from the persistence
 * mapper. If anything would change or is in error, it shows a dialog with the errors, the warnings
 * and the database and mapping scripts. Only OK from that dialog runs the script, after which each
 * executed statement and a done message go to the message display. Once the evolutor is obtained,
 * the finally block hands it back to the mapper on every path, including early returns and
 * exceptions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Eco.Internal.DefaultImpl;
using Eco.Persistence;
using Eco.Services;

namespace Eco.Windows.Forms
{
  /// <summary>
  /// Evolves the schema of a database to the model: shows the evolutor's script, warnings and errors,
  /// and runs the script when the user presses Evolve. What was done goes to MessageDisplay.
  /// </summary>
  public class DBEvolutionForm : Form
  {
    private readonly TextBox m_Script = new TextBox();
    private readonly Button m_Evolve = new Button();
    private readonly Button m_Cancel = new Button();

    /// <summary>
    /// Shared by every call. When it is null, Display creates a new MessageDisplay for each
    /// message.
    /// </summary>
    public static MessageDisplay MessageDisplay { get; set; }

    private DBEvolutionForm(IDBEvolutor evolutor)
    {
      Text = FormsStringRes.sEvolveDatabase;
      ClientSize = new Size(560, 360);
      StartPosition = FormStartPosition.CenterScreen;
      m_Script.Multiline = true;
      m_Script.ReadOnly = true;
      m_Script.ScrollBars = ScrollBars.Both;
      m_Script.WordWrap = false;
      m_Script.Bounds = new Rectangle(8, 8, 544, 304);
      m_Script.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      // Errors head the text and disable Evolve below, so a script with errors can be read but not
      // run.
      string[] errors = evolutor.GenerateErrors();
      System.Text.StringBuilder text = new System.Text.StringBuilder();
      if (errors.Length > 0)
      {
        text.AppendLine(FormsStringRes.sEvolutionErrors);
        foreach (string line in errors)
          text.AppendLine(line);
      }
      foreach (string line in evolutor.GenerateWarnings())
        text.AppendLine("-- " + line);
      foreach (string line in evolutor.GenerateDbScript())
        text.AppendLine(line);
      foreach (string line in evolutor.GenerateMappingScript())
        text.AppendLine(line);
      m_Script.Text = text.ToString();
      m_Evolve.Text = FormsStringRes.sEvolve;
      // The button's DialogResult closes the dialog with OK, which EvolveDB checks. AcceptButton
      // makes Enter do the same when Evolve is enabled.
      m_Evolve.DialogResult = DialogResult.OK;
      m_Evolve.Enabled = errors.Length == 0;
      m_Evolve.Bounds = new Rectangle(388, 322, 80, 28);
      m_Evolve.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      m_Cancel.Text = "Cancel";
      m_Cancel.DialogResult = DialogResult.Cancel;
      m_Cancel.Bounds = new Rectangle(472, 322, 80, 28);
      m_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      Controls.AddRange(new Control[] { m_Script, m_Evolve, m_Cancel });
      AcceptButton = m_Evolve;
      CancelButton = m_Cancel;
    }

    private static void Display(string message)
    {
      (MessageDisplay ?? new MessageDisplay()).Display(message);
    }

    public static void EvolveDB(IServiceProvider serviceProvider, PersistenceMapperDb persistenceMapperDb, ITypeSystemService typeSystemService)
    {
      if (persistenceMapperDb == null)
        throw new ArgumentNullException("persistenceMapperDb");
      IDBEvolutor evolutor = persistenceMapperDb.GetEvolutor(typeSystemService);
      try
      {
        evolutor.CalculateScript();
        // Warnings alone do not open the dialog: with no errors and both scripts empty, the user
        // only gets the nothing-to-evolve message.
        if (evolutor.GenerateErrors().Length == 0 && evolutor.GenerateDbScript().Length == 0 && evolutor.GenerateMappingScript().Length == 0)
        {
          Display(FormsStringRes.sNothingToEvolve);
          return;
        }
        // The form is disposed before the script runs. Closing it any way other than Evolve
        // returns without changes, still passing through the finally.
        using (DBEvolutionForm form = new DBEvolutionForm(evolutor))
        {
          if (form.ShowDialog() != DialogResult.OK)
            return;
        }
        evolutor.ExecuteScript();
        foreach (string statement in evolutor.GenerateExecutedStatements())
          Display(statement);
        Display(FormsStringRes.sEvolutionDone);
      }
      finally
      {
        persistenceMapperDb.ReturnEvolutor(evolutor);
      }
    }
  }
}
