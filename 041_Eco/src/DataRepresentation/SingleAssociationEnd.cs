using System;
using System.Runtime.Serialization;
using System.Threading;

using Eco.Support;

namespace Eco.DataRepresentation
{
  /// <summary>
  /// Represents a single association end.
  /// </summary>
  [DataContract]
  public sealed class SingleAssociationEnd : AssociationEnd, IDisposable
  {
    private ObjectId m_Id;
    private int m_OrderNo;

    const int disposedFalse = 0;
    const int disposedTrue = 1;
    [NonSerialized]
    private int disposed = disposedFalse;

    /// <summary>
    /// id may be null, meaning no target; translation and id collection then skip it.
    /// </summary>
    public SingleAssociationEnd(ObjectId id, int orderNo)
    {
      Id = id;
      m_OrderNo = orderNo;
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<SingleAssociationEnd>.Constructor(this);
    }

    ///<summary>
    /// Called when the class is being deserialized.
    ///</summary>
    [OnDeserializing]
    private void SetValuesOnDeserializing(StreamingContext context)
    {
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<SingleAssociationEnd>.Deserialized(this);
    }

    /// <summary>
    /// ObjectId of the target object.
    /// </summary>
    [DataMember]
    public ObjectId Id
    {
      get { return m_Id; }
      set { m_Id = value; }
    }

    /// <summary>
    /// Orderno.
    /// </summary>
    [DataMember]
    public int OrderNo
    {
      get { return m_OrderNo; }
      set { m_OrderNo = value; }
    }

    /// <summary>
    /// Translate this association end, if the id is not NULL.
    /// </summary>
    /// <param name="translationList"></param>
    public override void ApplyTranslationList(IdTranslationList translationList)
    {
      if (translationList == null)
        throw new ArgumentNullException("translationList");

      // New ids replace old ones; a null id stays null.
      if (Id != null)
        Id = translationList.TranslateToNewId(Id);

    }

    /// <summary>
    /// Adds all ids from this association end to a ObjectIdList.
    /// </summary>
    /// <param name="idList"></param>
    public override void AddAllIds(ObjectIdList idList)
    {
      if (idList == null)
        throw new ArgumentNullException("idList");
      if (Id != null)
        idList.Add(Id);
    }

    void Dispose(bool disposing)
    {
      // Interlocked.Exchange makes dispose run only once even if Dispose and the finalizer race.
      if (Interlocked.Exchange(ref disposed, disposedTrue) == disposedTrue)
        return;
      // Ids are cleared only when the debugger enables proper disposal.
      if (FinalizationDebugger<SingleAssociationEnd>.RunProperDispose)
      {
        Id = null;
      }
      // Tracking is reported only on explicit disposal, not from the finalizer.
      if (disposing && MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<SingleAssociationEnd>.Dispose(this);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ///<summary>
    ///Finalizer, calls Dispose(false).
    ///</summary>
    ~SingleAssociationEnd()
    {
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<SingleAssociationEnd>.Finalizer(this);
      Dispose(false);
    }
  }
}
