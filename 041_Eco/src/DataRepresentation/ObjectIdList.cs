/*
 * Ordered list of ObjectIds built on PooledList that allows nulls and duplicates, with an optional
 * parallel Ordernolist of order numbers fetched with links. Add(id, orderno) appends to both
 * lists, but an orderno of -1 skips Ordernolist, so that list can be shorter than the ids. The
 * enumerable constructor rejects a source whose Ordernolist is longer. Translation, lookup and
 * sorting rely on ObjectId equality and Compare. Disposal releases both pooled lists once.
 */
using System;
using System.Diagnostics;
using Collections.Pooled;
using System.Text;
using System.Threading;
using Eco.Support;

namespace Eco.DataRepresentation
{
    /// <summary>
    /// A List of ObjectIds that may contain duplicates and may contain empty ids
    /// This class is easier to fill - and safer than ObjectIdCollection when
    /// it is unknown how many ids there will be or if duplicates may occur.
    /// (ObjectIdCollection must have unique ids.)
    /// </summary>
    [Serializable]
    public sealed class ObjectIdList : PooledList<ObjectId>
    {
        const int disposedFalse = 0;
        const int disposedTrue = 1;
        [NonSerialized] int disposed = disposedFalse;
        public ObjectIdList()
        {
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectIdList>.Constructor(this);
        }

        [System.Runtime.Serialization.OnDeserializing]
        private void SetValuesOnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectIdList>.Deserialized(this);
        }
        /// <summary>
        /// Starts as a one-element list holding id, which may be null.
        /// </summary>
        public ObjectIdList(ObjectId id)
        {
            Add(id);
        }
        public override ObjectId this[int i]
        {
            get
            {
                return base[i];
            }
            set
            {
                base[i]=value;
            }
        }

		/// <summary>
		/// Add an ObjectId to the list. Null values will be added.
		/// If the value already exists as a null it will be added anyway.
		/// </summary>
		/// <param name="id">An ObjectId or null</param>
            public override void Add(ObjectId id)
		{
				base.Add(id);
		}

        public override bool Remove(ObjectId id)
        {
            return base.Remove(id);
        }

        public override void Clear()
        {
            // Order numbers are cleared together with the ids so the two lists cannot drift apart.
            Ordernolist?.Clear();
            base.Clear();
        }
        public ObjectIdList(System.Collections.IEnumerable e)
        {
            int count = 0;

            // ReSharper disable once LoopCanBeConvertedToQuery We measured this place to be time-critical! '1 nanosecond faster' :-)
            foreach (object o in e)
            {
                // The cast throws for any element that is not an ObjectId; null elements pass
                // through.
                Add((ObjectId) o);
                ++count;
            }

            // Order numbers are copied only from an ObjectIdList source; any other enumerable
            // leaves Ordernolist null.
            if (e is ObjectIdList && (e as ObjectIdList).Ordernolist != null)
            {
                Ordernolist=new PooledList<int>();
                foreach (int i in (e as ObjectIdList).Ordernolist)
                    Ordernolist.Add(i);
            } 
            // Ordernolist may be shorter than the ids but never longer.
            if (Ordernolist?.Count > count)
                throw new Exception("ObjectIdList: More in orders than in list.");
        }

        public void ApplyTranslationList(IdTranslationList translationList)
        {
            if (translationList == null)
                throw new ArgumentNullException("translationList");
            // Replaces entries in place and keeps their positions; nulls and ids without a
            // translation stay as they are.
            for (int i = 0; i < Count; i++)
            {
                ObjectId oldId = this[i];
                ObjectId newId = translationList.TranslateToNewId(oldId);
                if (newId != null && !newId.Equals(oldId))
                {
                    this[i] = newId;
                }
            }
        }

        public ObjectIdList Clone()
        {
            // Uses the enumerable constructor, so the clone also gets its own copy of Ordernolist.
            return new ObjectIdList(this);
        }

        public ObjectId[] GetAsArray()
        {
            ObjectId[] array =
                System.Array.CreateInstance(typeof (ObjectId), Count) as ObjectId[];
            ((System.Collections.ICollection) this).CopyTo(array, 0);
            return array;
        }

        public ObjectId IdById(ObjectId id)
        {
            // IndexOf uses ObjectId equality, so this returns the first stored equal instance, or
            // null.
            int pos = IndexOf(id);
            if (pos != -1) return this[pos];
            return null;
        }

        public void AddList(ObjectIdList list)
        {
            if(list==null)
                return;
            foreach (ObjectId id in list)
                Add(id);
        }

        public string CommaSeparatedIdList()
        {
            StringBuilder csl = new StringBuilder();
            bool first = true;
            foreach (ObjectId id in this)
            {
                if (!first)
                    csl.Append(", ");
                first = false;
                csl.Append(id.Key);
            }
            return csl.ToString();
        }

        public override void Sort()
        {
            // ArrayList.Adapter sorts this list in place with ObjectId.Compare, which groups keys
            // by type name and then orders them by value.
            System.Collections.ArrayList.Adapter(this).Sort(new DefaultIdComparer());
        }

        class DefaultIdComparer : System.Collections.IComparer
        {
            #region IComparer Members

            int System.Collections.IComparer.Compare(Object x, Object y)
            {
                return (x as ObjectId).Compare(y as ObjectId);
            }

            #endregion
        }

        /// <summary>
        /// Ordernolist is always null after loading objects into memory!
        /// It is a list of orderno of links fetched from the server
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public PooledList<int> Ordernolist { get; set; }

        public void Add(ObjectId objectId, int fetchedorderno)
        {
            Add(objectId);

            // -1 means no order number was fetched; the id is still added.
            if (fetchedorderno == -1)
                return;
            if (Ordernolist == null)
            {
                Ordernolist = new PooledList<int>();
                Debug.WriteLine("Creating new Ordernolist");
            }
            Ordernolist.Add(fetchedorderno);
            // Writes a debug line every 100 order numbers.
            if ((Ordernolist.Count)%100 == 0)
                Debug.WriteLine($"Added {fetchedorderno} to Ordernolist with {Ordernolist.Count} items in it");
        }
        private void Dispose(bool disposing)
        {
            if (Interlocked.Exchange(ref disposed, disposedTrue) == disposedTrue) return;
            // Clear runs before disposal, emptying Ordernolist and the ids before both pooled
            // lists are released.
            if (FinalizationDebugger<ObjectIdList>.RunProperDispose)
            {
                // ReSharper disable once RedundantCheckBeforeAssignment
                Clear();
                Ordernolist?.Dispose();
                base.Dispose();
            }
            if (disposing && MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectIdList>.Dispose(this);
        }
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~ObjectIdList()
        {
            if (MemoryTracking.TrackDisposeLifecycle)
                FinalizationDebugger<ObjectIdList>.Finalizer(this);
            Dispose( false);
        }
    }
}
