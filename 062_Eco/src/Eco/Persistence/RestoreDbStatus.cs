namespace Eco.Persistence
{
  public enum RestoreDbStatus
  { // Retry TryAgain; Failed Abort;
    /// <summary>
    /// TryAgain means retry, and Failed means abort.
    /// </summary>
    TryAgain,
    Failed
  }
}
