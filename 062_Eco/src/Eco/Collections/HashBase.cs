#region Summary
// Title:     Eco.Collections.HashBase: Not thread-safe untyped collection.
// Abstract:  Common base when implementing more specialized hash collections.
// Public:    Hash like behaviour.
// Template:  For Eco Collections.
#endregion Summary

#region Using directives

using System;
using System.Collections;

#endregion

namespace Eco.Collections
{
	/// <summary>
	/// Base function for all hash based container implementations in Eco.
	/// </summary>
    public abstract class HashBase : ICollection, IEnumerable
    {
        /// <summary>
        /// Elements are keyed by their GetHashKey value, so every key must be unique and stable
        /// while the element is stored.
        /// </summary>
        private readonly Hashtable m_InternalList = new Hashtable();

        protected HashBase() { }

        /// <summary>
        /// Tells if the collection contains the given element.
        /// </summary>
        /// <param name="value">The element to check for.</param>
        /// <returns>True if an element with the same hash key exists in the container.</returns>
        public bool Contains(IHashBaseElement value)
        {
            // The lookup goes by key, so any element with an equal key counts as contained, even a
            // different instance.
            if (value  == null) throw new ArgumentNullException("value");
            return InternalList.Contains(value.GetHashKey());
        }

        public void Clear()
        {
            InternalList.Clear();
        }

        /// <summary>
        /// Takes a key, not an element, because the table is keyed by GetHashKey.
        /// </summary>
        public void Remove(Object value)
        {
            InternalList.Remove(value);
        }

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
            InternalList.Values.CopyTo(array, index);
        }

        public int Count
        {
            get
            {
                return InternalList.Count;
            }
        }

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
        /// Enumerates only the stored elements, not the keys, in the table's unspecified order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return InternalList.Values.GetEnumerator();
        }

        protected void InternalAdd(IHashBaseElement value)
        {
            if (value  == null) throw new ArgumentNullException("value");
            // Hashtable.Add throws on a duplicate key, so an element with the same hash key cannot
            // be added twice.
            InternalList.Add(value.GetHashKey(), value);
        }

        /// <summary>
        /// Returns null when no element has the given key.
        /// </summary>
        protected Object GetByName(string Name)
        {
            return InternalList[Name];
        }

        protected Hashtable InternalList
        {
            get
            {
                return m_InternalList;
            }
        }
    }
}
