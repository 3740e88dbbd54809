using System;

namespace Eco.Persistence
{
  /// <summary>
  /// The callback uses this container instead of passing the acual PersistenceTiming.
  /// </summary>
  public class TimingCallbackArgs:EventArgs
  {
    /// <summary>
    /// Persistencetiming class
    /// </summary>
    public PersistenceTiming PersistenceTiming;
  }
}
