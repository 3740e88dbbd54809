using System;
using System.Runtime.Serialization;
using System.Threading;

using Eco.Support;

namespace Eco.DataRepresentation
{

  /// <summary>
  /// ObjectIdList sorted according to index.
  /// </summary>
  [Serializable]
  [DataContract]
  public sealed class MultiAssociationEnd : AssociationEnd, IDisposable
  {
    private ObjectIdList m_List;

    const int disposedFalse = 0;
    const int disposedTrue = 1;
    [NonSerialized]
    private int disposed = disposedFalse;

    /// <summary>
    /// Contructor.
    /// </summary>
    /// <param name="list"></param>
    public MultiAssociationEnd(ObjectIdList list)
    {
      if (list == null)
        throw new ArgumentNullException("list");
      // Takes a clone, so later changes to the caller's list do not affect this end.
      m_List = list.Clone();
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<MultiAssociationEnd>.Constructor(this);
    }

    ///<summary>
    /// Called when the class is being deserialized.
    ///</summary>
    [OnDeserializing]
    private void SetValuesOnDeserializing(StreamingContext context)
    {
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<MultiAssociationEnd>.Deserialized(this);
    }

    /// <summary>
    /// The list.
    /// </summary>
    [DataMember]
    public ObjectIdList List
    {
      get { return m_List; }
      set { m_List = value; }
    }

    /// <summary>
    /// Applies <see cref="IdTranslationList"/>, if not NULL.
    /// </summary>
    /// <param name="translationList"></param>
    public override void ApplyTranslationList(IdTranslationList translationList)
    {
      // Throws if List was set to null after construction.
      List.ApplyTranslationList(translationList);
    }

    /// <summary>
    /// Adds all ids in this association end to a ObjectIdList.
    /// </summary>
    /// <param name="idList"></param>
    public override void AddAllIds(ObjectIdList idList)
    {
      // Unlike the other association ends, a null idList is silently ignored here.
      if (idList == null)
        return;

      idList.AddList(List);
    }

    void Dispose(bool disposing)
    {
      // The atomic exchange guards against double disposal from Dispose and the finalizer.
      if (Interlocked.Exchange(ref disposed, disposedTrue) == disposedTrue)
        return;
      if (FinalizationDebugger<MultiAssociationEnd>.RunProperDispose)
      {
        // Entries are nulled from the end before Clear and Dispose release the list.
        if (m_List != null)
          for (int i = m_List.Count - 1; i >= 0; i--)
            m_List[i] = null;
        m_List?.Clear();
        m_List?.Dispose();
      }
      if (disposing && MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<MultiAssociationEnd>.Dispose(this);
    }
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    ///<summary>
    ///Finalizer, calls Dispose(false).
    ///</summary>
    ~MultiAssociationEnd()
    {
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<MultiAssociationEnd>.Finalizer(this);
      Dispose(false);
    }
  }
}
