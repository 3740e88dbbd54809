using System;
using System.Runtime.Serialization;
using System.Threading;

using Eco.Support;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// Represents a single indirect association end.
  /// </summary>
  [Serializable]
  [DataContract]
  public sealed class IndirectSingleAssociationEnd : AssociationEnd, IDisposable
  {
    private ObjectId m_Id1;
    private ObjectId m_Id2;

    const int disposedFalse = 0;
    const int disposedTrue = 1;
    [NonSerialized]
    private int disposed = disposedFalse;

    /// <summary>
    /// Id1 is the target object and Id2 the middle object; either may be null.
    /// </summary>
    public IndirectSingleAssociationEnd(ObjectId id1, ObjectId id2)
    {
      Id1 = id1;
      Id2 = id2;
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<IndirectSingleAssociationEnd>.Constructor(this);
    }

    ///<summary>
    /// Called when the class is being deserialized.
    ///</summary>
    [OnDeserializing]
    private void SetValuesOnDeserializing(StreamingContext context)
    {
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<IndirectSingleAssociationEnd>.Deserialized(this);
    }

    /// <summary>
    /// ObjectId of the target object.
    /// </summary>
    [DataMember]
    public ObjectId Id1
    {
      get { return m_Id1; }
      set { m_Id1 = value; }
    }

    /// <summary>
    /// ObjectId of the middle object.
    /// </summary>
    [DataMember]
    public ObjectId Id2
    {
      get { return m_Id2; }
      set { m_Id2 = value; }
    }

    /// <summary>
    /// Applies <see cref="IdTranslationList"/>, if not NULL.
    /// </summary>
    /// <param name="translationList"></param>
    public override void ApplyTranslationList(IdTranslationList translationList)
    {
      if (translationList == null)
        throw new ArgumentNullException("translationList");

      // Each id is translated independently, and a null id is left as is.
      if (Id1 != null)
        Id1 = translationList.TranslateToNewId(Id1);
      if (Id2 != null)
        Id2 = translationList.TranslateToNewId(Id2);
    }

    /// <summary>
    /// Adds all ids from this association end to a ObjectIdList.
    /// </summary>
    /// <param name="idList"></param>
    public override void AddAllIds(ObjectIdList idList)
    {
      if (idList == null)
        throw new ArgumentNullException("idList");

      // Adds the target id before the middle id, skipping nulls.
      if (Id1 != null)
        idList.Add(Id1);
      if (Id2 != null)
        idList.Add(Id2);
    }

    void Dispose(bool disposing)
    {
      // The atomic exchange ensures disposal runs once.
      if (Interlocked.Exchange(ref disposed, disposedTrue) == disposedTrue)
        return;
      if (FinalizationDebugger<IndirectSingleAssociationEnd>.RunProperDispose)
      {
        Id1 = null;
        Id2 = null;
      }
      // Tracking is reported only for explicit Dispose calls.
      if (disposing && MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<IndirectSingleAssociationEnd>.Dispose(this);
    }
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ///<summary>
    ///Finalizer, calls Dispose(false).
    ///</summary>
    ~IndirectSingleAssociationEnd()
    {
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<IndirectSingleAssociationEnd>.Finalizer(this);
      Dispose(false);
    }
  }
}
