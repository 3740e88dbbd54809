using System;
using System.Collections.Generic;
namespace Eco.Persistence
{
/// <summary>
/// Class for information about Commit Block
/// </summary>
  public class OnSubmittedCommitBlockArgs : System.EventArgs
  {
    /// <summary>CommitBlock
    /// </summary>
    public CommitBlock CommitBlock;
    /// <summary>
    /// operationparams
    /// </summary>
    public object OperationsParams;
    /// <summary>
    /// Requested model checksum in OCL
    /// </summary>
    public string ModelCheckSum;
    /// <summary>
    /// Return Persisted Commit Block Highest ID
    /// </summary>
    public int ReturnedPersistedCommitBlockHighestId = -1;
  }

  /// <summary>
  /// Class cbout Argument for OnLoadPersistedCommitBlocks
  /// </summary>
  public class OnLoadPersistedCommitBlocksArgs : System.EventArgs
  {
    /// <summary>Requested from version
    /// </summary>
    public SyncVersion RequestedFromVersion;
    /// <summary>
    /// Info for OCL
    /// </summary>
    public int CurrentFromVersion;
    /// <summary>
    /// Info for OCL
    /// </summary>
    public int CurrentTopVersion;
    /// <summary>
    /// Before list
    /// </summary>
    public List<CommitBlockWrapper> OutListOfLoadedCommitBlocksBEFORE;
    /// <summary>
    /// After list
    /// </summary>
    public List<CommitBlockWrapper> OutListOfLoadedCommitBlocksAFTER;
    /// <summary>
    /// Fill hole requested
    /// </summary>
    public bool FillHole;
    /// <summary>
    /// Fill hole start
    /// </summary>
    public int FillHoleStart;
    /// <summary>
    /// Fill hole end
    /// </summary>
    public int FillHoleStop;
    /// <summary>
    /// Loaded commit blocks that fill the hole
    /// </summary>
    public List<CommitBlockWrapper> OutLoadedCommitBlocksFILLHOLE;
  }
  /// <summary>
  /// Delivered class for CommitBlockWrapper
  /// </summary>
  public class CommitBlockWrapper
  {
    /// <summary>
    /// PreCookedDBChangeCollection
    /// </summary>
    public DBChangeCollection PreCookedDBChangeCollection
    {
      // Plain auto-property; it stays null unless a handler assigns it.
      get; set;
    }

    /// <summary>
    /// CommitBlock
    /// </summary>
    public CommitBlock CommitBlock;

    /// <summary>
    /// Id
    /// </summary>
    public int Id;
  }
}
