namespace Eco.Windows.Forms
{
  /// <summary>
  /// Where the design-time forms (DBEvolutionForm) report what they did: here the trace listeners; a
  /// host may override Display to show the lines elsewhere.
  /// </summary>
  public class MessageDisplay
  {
    public virtual void Display(string message)
    {
      System.Diagnostics.Trace.WriteLine(message);
    }
  }
}
