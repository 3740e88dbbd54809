/*
 * Declares the contracts an object watcher relies on: an owner that supplies ecospaces and a type
 * system, builds message tuples and marks constraints stale, plus a status sink for progress and
 * results.
 */
using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System;


namespace Eco.Modlr.ModelEditor.NoUI
{
  #region Interfaces

  public interface IObjectWatcherOwner
  {
    EcoModelLayerSpace GetEcoSpace();

    ITuple CreateTuple(string message, object meOrtrans, Severity severity);
  
    void MarkConstraintsOutOfDate();
  
    IEcoTypeSystem GetClientTypeSystem();
    
    PrototypeEcoSpace GetClientEcoSpace();
  
  }
  
  public interface IObjectWatcherStatus
  {
    /// <summary>
    /// Implementations must assign keepGoing before returning, as C# requires for out parameters.
    /// </summary>
    void UpdateStatus(string status, int pos, int max, DateTime starttime, out bool keepGoing);
  
    void AddTupleBasedOnId(ITuple tuplebasedonID);

    DateTime GetSystemStartTime();
  }
  
  #endregion


  /// <summary>
  /// The explicit values rise with severity, so Error compares greater than Warning, and Warning
  /// greater than Hint.
  /// </summary>
  public enum Severity : int
  {
    Hint = 0,
    Warning = 1,
    Error = 2
  }
 
}
