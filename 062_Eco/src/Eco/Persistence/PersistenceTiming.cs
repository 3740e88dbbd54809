using System;

using Eco.Support;
using Eco.Persistence;

namespace Eco.Persistence
{
/// <summary>
/// Timing support class for PS.
/// Do note that this class is implementer of IDisposable and is used in a using block. You can inspect the state of itself and see how much duration it has so far.
/// </summary>
  public class PersistenceTiming : IDisposable
  {
    /// <summary>
    /// ctor
    /// </summary>
    public PersistenceTiming(string name)
    {
      Name = name;
      // Local clock time; both DurationSoFar and Duration are measured from it.
      Start = DateTime.Now;

      // Raised from the constructor, before the caller's using block body runs.
      if (TimingCreateCallback != null)
        TimingCreateCallback(this, new TimingCallbackArgs() {PersistenceTiming =  this });
    }
    /// <summary>
    /// Name
    /// </summary>
    public string Name { get;private set; }
    /// <summary>
    /// Start
    /// </summary>
    public DateTime Start { get; private set; }
    /// <summary>
    /// When done, will be added
    /// </summary>
    public TimeSpan Duration { get; private set; }
    /// <summary>
    /// DurationSoFar
    /// </summary>
    public TimeSpan DurationSoFar 
    {
      get 
      {
        return DateTime.Now-Start;
      }
    }

    /// <summary>
    /// TimingCreateCallback
    /// </summary>
    public static event EventHandler<TimingCallbackArgs> TimingCreateCallback;
    
    /// <summary>
    /// Timing callback
    /// </summary>
    public static event EventHandler<TimingCallbackArgs> TimingCallback;

    /// <summary>
    /// Dispose sets the Duration and raises TimingCallback when it has listeners
    /// </summary>
    public void Dispose()
    {
      // Duration is computed only when TimingCallback has subscribers; otherwise it stays
      // TimeSpan.Zero. A second Dispose recomputes it and raises the event again.
      if (TimingCallback != null)
      {
        Duration = DateTime.Now - Start;
        TimingCallback(this, new TimingCallbackArgs { PersistenceTiming = this });
      }
    }

    /// <summary>
    /// Condition!
    /// Only used if user has defined this prop!
    /// </summary>
    public AbstractCondition Condition { get; set; }
    /// <summary>
    /// ResultSize
    /// Only used if user has defined this prop!
    /// </summary>
    public int ResultSize { get; set; }
    /// <summary>
    /// InputSize
    /// Only used if user has defined this prop!
    /// </summary>
    public int InputSize { get; set; }
  }
}
