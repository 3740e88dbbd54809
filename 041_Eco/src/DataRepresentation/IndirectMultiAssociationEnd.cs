/*
 * Holds an association end as two ObjectIdLists, the target ids and the middle ids, taken from
 * clones of the constructor's arguments. Translation and id collection work on both lists in turn,
 * List1 before List2. Disposal runs at most once, whether it starts from Dispose or from the
 * finalizer. It empties and disposes the lists only when FinalizationDebugger reports
 * RunProperDispose, and lifecycle events go to FinalizationDebugger only while
 * MemoryTracking.TrackDisposeLifecycle is set.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;

using Eco.Support;

namespace Eco.DataRepresentation
{
  [Serializable]
  [DataContract]
  public sealed class IndirectMultiAssociationEnd : AssociationEnd, IDisposable
  {
    private ObjectIdList m_List1;
    private ObjectIdList m_List2;

    const int disposedFalse = 0;
    const int disposedTrue = 1;
    /// <summary>
    /// Excluded from serialization, so a deserialized instance holds the default 0, which is
    /// disposedFalse, and can be disposed on its own.
    /// </summary>
    [NonSerialized]
    private int disposed = disposedFalse;

    public IndirectMultiAssociationEnd(ObjectIdList list1, ObjectIdList list2)
    {
      // Null lists are rejected so that List1 and List2 start non-null, since ApplyTranslationList
      // and AddAllIds use them without checks.
      if (list1 == null)
        throw new ArgumentNullException("list1");
      if (list2 == null)
        throw new ArgumentNullException("list2");
      m_List1 = list1.Clone();
      m_List2 = list2.Clone();
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<IndirectMultiAssociationEnd>.Constructor(this);
    }
    ///<summary>
    /// Called when the class is being deserialized.
    ///</summary>
    [OnDeserializing]
    private void SetValuesOnDeserializing(StreamingContext context)
    {
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<IndirectMultiAssociationEnd>.Deserialized(this);
    }
    /// <summary>
    /// Target objects.
    /// </summary>
    [DataMember]
    public ObjectIdList List1
    {
      get { return m_List1; }
      set { m_List1 = value; }
    }

    /// <summary>
    /// middle objects.
    /// </summary>
    [DataMember]
    public ObjectIdList List2
    {
      get { return m_List2; }
      set { m_List2 = value; }
    }

    /// <summary>
    /// Applies <see cref="IdTranslationList"/>, if not NULL.
    /// </summary>
    /// <param name="translationList"></param>
    public override void ApplyTranslationList(IdTranslationList translationList)
    {
      List1.ApplyTranslationList(translationList);
      List2.ApplyTranslationList(translationList);
    }

    /// <summary>
    /// Adds all ids from this association end to a ObjectIdList
    /// </summary>
    /// <param name="idList"></param>
    public override void AddAllIds(ObjectIdList idList)
    {
      if (idList == null)
        throw new ArgumentNullException("idList");

      idList.AddList(List1);
      idList.AddList(List2);
    }

    void Dispose(bool disposing)
    {
      // Exchange sets the flag and returns the old value in one atomic step, so a second Dispose,
      // or a finalizer racing with Dispose, returns here and the lists are never cleared twice.
      if (Interlocked.Exchange(ref disposed, disposedTrue) == disposedTrue)
        return;
      if (FinalizationDebugger<IndirectMultiAssociationEnd>.RunProperDispose)
      {
        m_List1?.Clear();
        m_List1?.Dispose();
        m_List2?.Clear();
        m_List2?.Dispose();
      }
      // Only the explicit Dispose path reports to the tracker; the finalizer reports itself before
      // it calls Dispose(false).
      if (disposing && MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<IndirectMultiAssociationEnd>.Dispose(this);
    }
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    ///<summary>
    ///Finalizer, calls Dispose(false).
    ///</summary>
    ~IndirectMultiAssociationEnd()
    {
      if (MemoryTracking.TrackDisposeLifecycle)
        Eco.Support.FinalizationDebugger<IndirectMultiAssociationEnd>.Finalizer(this);
      Dispose(false);
    }
  }
}
