using System;
using System.Runtime.Serialization;

namespace Eco.Persistence
{
  /// <summary>
  /// Use this to encode where you currently are in sync with another DataAccessService. Guid identifies which service you ave sincronized with. 
  /// You can store a number of these objects in your Sql database.
  /// </summary>
  [Serializable]
  [DataContract]
  public sealed class SyncVersion
  {
    /// <summary>
    /// Create a SyncVersion, should only be done by Service code
    /// </summary>
    /// <param name="version"></param>
    /// <param name="guid"></param>
    public SyncVersion(int version, Guid guid)
    {
      m_Version = version;
      m_Guid = guid;
    }

    /// <summary>
    /// SyncVersion that all DataAccessServices start at
    /// </summary>
    public static SyncVersion None
    {
      get
      {
        return c_None;
      }
    }
    /// <summary>
    /// A single shared None instance (version -1, empty Guid) is returned. Its properties are
    /// settable, so changing them changes None for every caller.
    /// </summary>
    static SyncVersion c_None = new SyncVersion(-1, Guid.Empty);

    /// <summary>
    /// The version you have reached
    /// </summary>
    [DataMember]
    public int Version
    {
      get
      {
        return m_Version;
      }
      set
      {
        m_Version = value;
      }
    }
    private int m_Version;

    [DataMember]
    public int BlockInnerIndex
    {
      get
      {
        return m_BlockInnerIndex;
      }
      set
      {
        m_BlockInnerIndex = value;
      }
    }
    private int m_BlockInnerIndex;

    /// <summary>
    /// true if target has not fetched as many changes as source claims to have
    /// </summary>
    [DataMember]
    public bool IncompleteFetch
    {
      get
      {
        return m_IncompleteFetch;
      }
      set
      {
        m_IncompleteFetch = value;
      }
    }
    private bool m_IncompleteFetch = false;

    /// <summary>
    /// Service guid
    /// </summary>
    [DataMember]
    public Guid Guid
    {
      get
      {
        return m_Guid;
      }
      set
      {
        m_Guid = value;
      }
    }
    private Guid m_Guid = Guid.Empty;
  }
}
