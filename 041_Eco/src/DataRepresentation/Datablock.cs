/*
 * Holds a set of ObjectContents keyed by ObjectId, stored either as a flat pooled list or as a
 * pooled dictionary, with at most one of the two fields set after any conversion. The List
 * property converts to list form and the private Dictionary property converts to dictionary form.
 * So lookups, Count, enumeration and translation move the block to dictionary form, while
 * serialization and Clear move it back. The block owns its contents: Clear(true) and Dispose
 * dispose every ObjectContents. Dispose runs its body once, guarded by an interlocked flag, and
 * lifecycle events go to FinalizationDebugger when MemoryTracking enables them.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Threading;
using Collections.Pooled;
using Eco.Support;

namespace Eco.DataRepresentation
{
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public sealed class Datablock : IEnumerable,IDisposable
    {
        /// <summary>
        /// Storage in list form; null while the dictionary form is in use.
        /// </summary>
        PooledList<ObjectContents> m_List;
        /// <summary>
        /// Storage in dictionary form, built lazily from m_List; null while the list form is in
        /// use.
        /// </summary>
        PooledDictionary<ObjectId, ObjectContents> m_Dictionary;

        const int disposedFalse = 0;
        const int disposedTrue = 1;

        public Datablock() : this(0) { }
        /// <summary>
        /// 0 or 1, switched by Interlocked.Exchange in Dispose so that repeated or concurrent calls
        /// run the cleanup once; not serialized.
        /// </summary>
        [NonSerialized] int disposed = disposedFalse; 

        public Datablock(int listSize)
        {
            // Initial capacity is at least 32: Datablock(0) and Datablock(10) both reserve 32
            // slots, while Datablock(100) reserves 100.
            m_List = new PooledList<ObjectContents>(Math.Max(listSize,32));
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<Datablock>.Constructor(this);
        }

        [OnDeserializing]
        private void SetValuesOnDeserializing(StreamingContext context)
        {
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<Datablock>.Deserialized(this);
        }

        /// <summary>
        /// This is not an exact number - it is an initial capacity
        /// </summary>
        public int Capacity
        {
            // In list form this is the list's allocated capacity; in dictionary form it is the
            // number of entries, so the value can drop after a conversion.
            get
            {
                if (m_List != null)
                    return m_List.Capacity;
                else
                    if (m_Dictionary != null)
                    return m_Dictionary.Count;
                else
                    return 0;
            }
            set
            {
                // Reserves space in whichever form is active without forcing a conversion; a new
                // list is created only when neither form exists.
                if (m_Dictionary != null)
                    m_Dictionary.EnsureCapacity(value);
                else
                {
                    if (m_List == null)
                        m_List = new PooledList<ObjectContents>(value);
                    else
                        m_List.Capacity = value;
                }
            }
        }
        /// <summary>
        /// Converts to list form by copying the dictionary's values in its enumeration order and
        /// dropping the dictionary; a block with no storage gets an empty list.
        /// </summary>
        public void Strip()
        {
            if (m_Dictionary != null)
                m_List = new PooledList<ObjectContents>(m_Dictionary.Values);
            else
                if (m_List == null)
                    m_List = new PooledList<ObjectContents>();
            m_Dictionary = null;
        }

        public int Size
        {
            // Sums ObjectContents.Size over whichever form is active without converting, unlike
            // Count, so reading it leaves the current form alone.
            get
            {
                int s = 0;
                if (m_List != null)
                {
                    foreach (ObjectContents contents in m_List)
                    {
                        s += contents.Size;
                    }
                }
                else if (m_Dictionary != null)
                {
                    foreach (ObjectContents contents in m_Dictionary.Values)
                    {
                        s += contents.Size;
                    }
                }
                return s;
            }
        }

        [System.Runtime.Serialization.DataMember]
        public PooledList<ObjectContents> List
        {
            // Reading forces list form so that a serializer or caller sees every entry; the next
            // keyed access rebuilds the dictionary from this list.
            get
            {
                Strip();
                return m_List;
            }
            set
            {
                // Assigning replaces all contents and discards the dictionary; the next keyed
                // access indexes the new list.
                m_List = value;
                m_Dictionary = null;
            }
        }

        PooledDictionary<ObjectId, ObjectContents> Dictionary
        {
            get
            {
                // Built once from the list on the first keyed access; Add throws if two contents
                // in the list share an ObjectId.
                if (m_Dictionary == null)
                {
                    if (m_List != null)
                    {
                        m_Dictionary = new PooledDictionary<ObjectId, ObjectContents>(m_List.Count);
                        foreach (ObjectContents contents in m_List)
                            m_Dictionary.Add(contents.ObjectId, contents);
                    }
                    else
                        m_Dictionary = new PooledDictionary<ObjectId, ObjectContents>();
                    // Dropping the list leaves a single authoritative form, so changes made
                    // through the dictionary are not shadowed by a stale list.
                    m_List = null;
                }
                return m_Dictionary;
            }
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return Dictionary.Values.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return Dictionary.Count;
            }
        }

        public void RemoveDeletedObjects()
        {
            // Deleted entries are collected first and removed in a second pass, because removing
            // from the dictionary while enumerating its values would break the enumerator.
            PooledList<ObjectContents> removalList = new PooledList<ObjectContents>(Dictionary.Count);
            foreach (ObjectContents x in Dictionary.Values)
                if (x.ExistenceState == ExistenceState.Deleted)
                    removalList.Add(x);
            foreach (ObjectContents contents in removalList)
            {
                Dictionary.Remove(contents.ObjectId);
            }

        }

        /// <summary>
        /// Performs the id translation on the Datablock
        /// All objectids will be translated according to the translation list
        /// When an id shows up as a reference to another object in a member then this will be translated too.
        /// The operation requires one enumeration over the entire database storage. Additional access is not required with the exception of translated ids requiring relocation within the datastructure
        /// </summary>
        public void ApplyTranslationList(IdTranslationList translationList)
        {
            if (translationList == null)
                throw new ArgumentNullException("translationList");
            // Picks the cheaper scan. With more translations than stored objects, each stored key
            // is checked against the list; otherwise each old id in the list is looked up here.
            // For example, 3 objects and 1000 translations scan the 3 keys, while 1000 objects and
            // 3 translations do 3 lookups.
            if (translationList.Count > Dictionary.Count)
            {
                // Keys to move are collected before any change, because the dictionary cannot be
                // modified while its Keys are being enumerated.
                PooledList<ObjectId> objectsToRelocate = new PooledList<ObjectId>(Dictionary.Count);
                foreach (ObjectId objectId in Dictionary.Keys)
                    if (!translationList.TranslateToNewId(objectId).Equals(objectId))
                        objectsToRelocate.Add(objectId);
                foreach (ObjectId objectId in objectsToRelocate)
                {
                    // Re-keying removes the old entry, sets the contents' own ObjectId and adds it
                    // back under the new id, so the key and ObjectContents.ObjectId stay equal.
                    ObjectContents contents = Dictionary[objectId];
                    ObjectId newId = translationList.TranslateToNewId(objectId);
                    Dictionary.Remove(objectId);
                    contents.ObjectId = newId;
                    Dictionary.Add(newId, contents);
                }

            }
            else
            {
                foreach (ObjectId oldId in translationList.OldIds)
                {
                    ObjectContents contents=null;
                    // Old ids that have no contents in this block are skipped.
                    if (Dictionary.TryGetValue(oldId, out contents))
                    {
                        ObjectId newId = translationList.TranslateToNewId(oldId);
                        Dictionary.Remove(oldId);
                        contents.ObjectId = newId;
                        Dictionary.Add(newId, contents);
                    }
                }
            }
            // After re-keying, every object's members are translated as well, so that references
            // held in AssociationEnd members follow the new ids.
            foreach (ObjectContents objectContents in Dictionary.Values)
                objectContents.ApplyTranslationList(translationList);
        }

        public ObjectContents GetObjectContents(ObjectId objectId)
        {
            ObjectContents contents = null;
            // Returns null when the id is absent; no entry is created, unlike
            // GetEnsuredObjectContents.
            Dictionary.TryGetValue(objectId, out contents);
            return contents;
        }

        public void MergeInObjectContents(ObjectContents contents)
        {
            // Creates an empty entry when none exists, then fills only member slots that are still
            // empty, so values already held here win over incoming ones.
            ObjectContents existingContents = GetEnsuredObjectContents(contents.ObjectId);
            existingContents.MergeInContents(contents);
        }
        public ObjectContents GetEnsuredObjectContents(ObjectId objectId)
        {
            ObjectContents contents;
            if (!Dictionary.TryGetValue(objectId, out contents))
            {
                contents = new ObjectContents(objectId);
                    // ObjectContents starts with timestamp -1. A DefaultId reports int.MaxValue
                    // from ObjectId.Timestamp and a TimestampedDefaultId reports its stored value;
                    // either is copied, while -1 keeps the default.
                    if (objectId.Timestamp!=-1) //Only update ts if known
                        contents.Timestamp=objectId.Timestamp;
                Dictionary.Add(objectId, contents);
            }
            return contents;
        }

        // ReSharper disable once IdentifierTypo
        public void Clear(bool disposeObjectContent)
        {
            // Iterating List converts to list form first, so this works from either form; with
            // true, each ObjectContents is disposed before the list is emptied.
            if(disposeObjectContent)
                foreach (ObjectContents mList in List)
                {
                    mList.Dispose();//Dispose all ObjectContents first
                }
            List.Clear();
        }

        private void Dispose(bool disposing)
        {
            // Exchange returns the previous flag, so only the first caller gets past this line.
            if (Interlocked.Exchange(ref disposed, disposedTrue) == disposedTrue) return;
            if (FinalizationDebugger<Datablock>.RunProperDispose)
            {
                // Contents are disposed before the pooled containers that hold them are released.
                Clear(true);
                m_List?.Dispose();
                m_List = null;
                m_Dictionary?.Dispose();
                m_Dictionary = null;
            }
            // Only the explicit Dispose path reports Dispose to FinalizationDebugger; the
            // finalizer has already reported through Finalizer.
            if (disposing && MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<Datablock>.Dispose(this);
        }
        public void Dispose()
        {
            Dispose(true);
             GC.SuppressFinalize(this);
        }
        ~Datablock()
        {
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<Datablock>.Finalizer(this);
            Dispose(false);
        }

    }
}
