/*
 * Holds the user-visible English texts of the WinForms components as static members: the
 * properties return fixed strings, and the methods with a parameter put it into a template through
 * string.Format, so a null argument leaves the slot empty. FormBasedConfigureCleanPS uses
 * sGenerateDatabase as its dialog caption and sTablesWillBeDropped as its question.
 */
namespace Eco.Windows.Forms
{
  /// <summary>
  /// The user-visible texts of the WinForms components: designer categories and property
  /// descriptions (looked up by key as static properties) and error messages.
  /// </summary>
  public sealed class FormsStringRes
  {
    /// <summary>
    /// The private constructor keeps the class from being instantiated; every member is reached
    /// statically.
    /// </summary>
    private FormsStringRes()
    {
    }

    public static string sCategoryConnections { get { return "Connections"; } }
    public static string sCategoryBehaviour { get { return "Behaviour"; } }
    public static string sBindingContextControl { get { return "The control whose binding context gives the current position."; } }
    public static string sOperationCallFailed { get { return "Operation call failed"; } }
    public static string sDataSourceRootHandleIncompatible { get { return "The binding source is not connected to the root handle of the handle."; } }
    public static string sCurrencyManagerHandleHasNoBindingContext { get { return "The CurrencyManagerHandle has no BindingContext control."; } }
    /// <summary>
    /// The argument goes in through its ToString, so passing a control gives that control's text
    /// form.
    /// </summary>
    public static string CannotFindBindingContext(object param0) { return string.Format("Cannot find a currency manager for the data source in the binding context of {0}", param0); }
      public static string sGenerateDatabase { get { return "Generate database"; } }
    /// <summary>
    /// Expects the table names already joined with ", ", as FormBasedConfigureCleanPS passes them;
    /// its Yes/No dialog aborts generation on any answer but Yes.
    /// </summary>
    public static string sTablesWillBeDropped(object tables) { return string.Format("The database already holds these tables, which will be dropped and created anew: {0}. Go on?", tables); }
    public static string sEvolveDatabase { get { return "Evolve database"; } }
    public static string sEvolve { get { return "Evolve"; } }
    public static string sNothingToEvolve { get { return "The database is up to date with the model: nothing to evolve."; } }
    public static string sEvolutionErrors { get { return "The database cannot be evolved:"; } }
    public static string sEvolutionDone { get { return "The database was evolved."; } }
}
}
