#region Summary
// Title:     Eco.Collections.CollectionBase: Non thread-safe untyped collection.
// Abstract:  Used for implementation of Eco's own collections. This class is usually the base class of 
//            collection classes.
// Public:    Collection like behaviour.
// Template:  For Eco Collections.
#endregion Summary

#region Using directives

using System;
using System.Collections;

#endregion

namespace Eco.Collections
{
	/// <summary>
	/// Base class for all collections in Eco.
	/// </summary>
    public abstract class CollectionBase : IEnumerable, IList, ICollection
    {
        /// <summary>
        /// The one backing ArrayList that every member delegates to. It is readonly, so the
        /// reference never changes, but its contents do. Derived classes reach it through
        /// InternalList.
        /// </summary>
        private readonly ArrayList m_InternalList = new ArrayList();

        protected CollectionBase() { }

        /// <summary>
        /// Add, Insert and the indexer are explicit IList implementations, so callers reach them
        /// only through an IList reference. Add returns the index the item landed at, for example 0
        /// for the first item in an empty collection.
        /// </summary>
        int IList.Add(Object value)
        {
            return InternalList.Add(value);
        }

        void IList.Insert(int index, Object value)
        {
            InternalList.Insert(index, value);
        }

        Object IList.this[int index]
        {
            get
            {
                // An index outside 0..Count-1 makes ArrayList throw ArgumentOutOfRangeException,
                // and so does the setter.
                return InternalList[index];
            }

            set
            {
                InternalList[index] = value;
            }
        }

        /// <summary>
        /// Contains, IndexOf and Remove match items with Object.Equals. IndexOf returns -1 when
        /// nothing matches. Remove drops only the first match and does nothing if there is none.
        /// </summary>
        public bool Contains(Object value)
        {
            return InternalList.Contains(value);
        }

        public void Clear()
        {
            InternalList.Clear();
        }

        public int IndexOf(Object value)
        {
            return InternalList.IndexOf(value);
        }

        public void Remove(Object value)
        {
            InternalList.Remove(value);
        }

        public void RemoveAt(int index)
        {
            InternalList.RemoveAt(index);
        }

        /// <summary>
        /// The backing ArrayList is a plain one, so IsReadOnly and IsFixedSize both report false.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return InternalList.IsReadOnly;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return InternalList.IsFixedSize;
            }
        }

        public void CopyTo(Array array, int index)
        {
            InternalList.CopyTo(array, index);
        }

        public int Count
        {
            get
            {
                return InternalList.Count;
            }
        }

        /// <summary>
        /// The collection does no locking of its own, so code that shares it across threads must
        /// lock on SyncRoot.
        /// </summary>
        public Object SyncRoot
        {
            get
            {
                return InternalList.SyncRoot;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return InternalList.IsSynchronized;
            }
        }

        /// <summary>
        /// If the list changes while it is being enumerated, the enumerator's next MoveNext throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return InternalList.GetEnumerator();
        }

        protected ArrayList InternalList
        {
            get
            {
                return m_InternalList;
            }
        }
    }
}
