/*
 * Keeps a set of ObjectIds in a pooled dictionary that maps each id to itself. This gives hashed
 * membership tests, collapses duplicates by ObjectId equality, and lets IdById return the stored
 * instance equal to a probe. ExtractIds splits off a batch of storable ids and removes them from
 * the set. Instances hold pooled storage, are disposed once, and report lifecycle events to
 * FinalizationDebugger when MemoryTracking enables it.
 */
using System;
using System.Threading;
using Collections.Pooled;
using System.Collections;
using System.Text;
using Eco.Support;

namespace Eco.DataRepresentation
{
    /// <summary>
    /// A list of ObjectIds with no duplicates. 
    /// Cannot contain nulls.
    /// </summary>
    public sealed class ObjectIdCollection : IEnumerable, IDisposable
    {
        PooledDictionary<ObjectId, ObjectId> m_Dictionary;

        const int disposedFalse = 0;
        const int disposedTrue = 1;

        public ObjectIdCollection() : this(0) { }

        [NonSerialized] int disposed = disposedFalse;
        public ObjectIdCollection(int capacity)
        {
            m_Dictionary = new PooledDictionary<ObjectId, ObjectId>(capacity);
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectIdCollection>.Constructor(this);
        }

        [System.Runtime.Serialization.OnDeserializing]
        private void SetValuesOnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectIdCollection>.Deserialized(this);
        }
        /// <summary>
        /// A null source gives an empty collection; duplicates in the list collapse to one entry.
        /// </summary>
        public ObjectIdCollection(ObjectIdList list) : this(list?.Count ?? 0)
        {
            if (list == null)
                return;//No Op
            foreach (ObjectId id in list) Add(id);
        }
        public ObjectIdCollection(ObjectIdCollection list) : this(list?.Count ?? 0)
        {
            if (list == null)
                return;//No Op
            foreach (ObjectId id in list) Add(id);
        }

        public bool IsEmpty
        {
            get { return m_Dictionary.Count == 0; }
        }

        public ObjectIdCollection ExtractIds(int numberOfIds)
        {
            // Takes storable ids in enumeration order until numberOfIds are found. It removes
            // them, and every non-storable id passed on the way, from this collection. Example:
            // with A (storable), B (not), C (storable), D (storable) and numberOfIds 2, the result
            // is {A, C}, B is dropped and D remains.
            ObjectIdCollection res = new ObjectIdCollection(Math.Min(Count, numberOfIds));
            // ReSharper disable once AssignNullToNotNullAttribute
            using (ObjectIdCollection notStorable = new ObjectIdCollection())
            {
                foreach (ObjectId importedId in this)
                {
                    if (importedId.IsStorable)
                    {
                        res.Add(importedId);
                        if (res.Count == numberOfIds)
                        {
                            break;
                        }
                    }    
                    else
                    {
                        notStorable.Add(importedId);
                    }                                      
                }
                // When the request covers the whole count, every id is dropped at once,
                // non-storable ones included. Otherwise removal waits until the loop ends, because
                // the dictionary cannot change while it is being enumerated.
                if (numberOfIds >= Count)
                {
                    m_Dictionary.Clear();
                }
                else
                {
                    foreach (ObjectId removedId in res)
                    {
                        Remove(removedId);
                    }
                    foreach (ObjectId removedId in notStorable)
                    {
                        Remove(removedId);
                    }                    
                }
                return res;
            }       
        }

        public int Count
        {
            get { return m_Dictionary.Count; }
        }

        /// <summary>
        /// Add ObjectId to Collection.
        /// If the ObjectId exists in the collection it will be replaced.
        /// </summary>
         public void Add(ObjectId value)
         {
             // Indexer assignment replaces the stored instance of an equal id with the new one
             // instead of throwing.
             m_Dictionary[value] = value;
         }

         public void Add(ObjectIdCollection list)
         {
             if(list == null)
                 return;
             // Pre-sizes for the combined count to avoid repeated growth; with duplicates this is
             // an upper bound.
             m_Dictionary.EnsureCapacity(m_Dictionary.Count + list.Count );
             foreach (ObjectId id in list)
                 Add(id);
         }


	    public ObjectId Any
	    {
	        get {
	            // Returns the first id in enumeration order, or null when the collection is empty.
	            foreach (ObjectId id in this) return id;
	            return null;
	        }
	    }

        public IEnumerator GetEnumerator()
        {
            return m_Dictionary.Keys.GetEnumerator();
        }

        public ObjectIdCollection Clone()
        {
            ObjectIdCollection res = new ObjectIdCollection(Count);
            foreach (ObjectId id in this)
            {
                res.Add(id);
            }
            return res;
        }

        public ObjectIdCollection ReplaceWithItemsFrom(ObjectIdCollection fromCollection)
        {
            // Clears first so the result holds exactly the items of fromCollection, then returns
            // this so calls can be chained.
            Clear();
            foreach (ObjectId o in fromCollection)
            {
                Add(o);
            }
            return this;
        }

        public ObjectId IdById(ObjectId id)
        {
            ObjectId res;
            // Returns the stored instance, which may be a different object from the argument, or
            // null when no equal id is present.
            m_Dictionary.TryGetValue(id, out res);
            return res;
        }

        public bool Contains(ObjectId id)
        {
            return m_Dictionary.ContainsKey(id);
        }

        /// <summary>
        /// Remove id from list.
        /// </summary>
        public void Remove(ObjectId id)
        {
            m_Dictionary.Remove(id);
        }

        public string CommaSeparatedIdList()
        {
            StringBuilder csl = new StringBuilder();
            foreach (ObjectId id in this)
            {
                if (csl.Length != 0)
                    csl.Append(", ");
                // Writes keys only, for example "1, 2, 3"; class ids are not shown.
                csl.Append(id.Key);
            }

            return csl.ToString();
        }

        /// <summary>
        /// Remove all ObjectIds from list
        /// </summary>
        public void Clear()
        {
            m_Dictionary.Clear();
        }
        private void Dispose(bool disposing)
        {
            if (Interlocked.Exchange(ref disposed, disposedTrue) == disposedTrue) return;
            if (FinalizationDebugger<ObjectIdCollection>.RunProperDispose)
            {
                // ReSharper disable once InvertIf
                if (m_Dictionary != null)
                {
                    // The dictionary is emptied before it is returned to the pool.
                    Clear();
                    m_Dictionary.Dispose();
                }
            }
            if (disposing && MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectIdCollection>.Dispose(this);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ObjectIdCollection()
        {
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectIdCollection>.Finalizer(this);
            // The finalizer path passes false, so Dispose is not reported a second time.
            Dispose(false);
        }

  }
}
