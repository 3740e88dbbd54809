/*
 * Defines two identical generic list wrappers that expose indexed reads, membership, sorting and
 * counting. Adding goes only through a virtual Add, which subclasses can override to maintain
 * extra indexes. Both implement non-generic ICollection for copying and enumeration, as well as
 * IEnumerable<T>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Interfaces;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
    public class CollectionBaseX<T> : ICollection, IEnumerable<T>
    {
        private List<T> m_List;

        protected CollectionBaseX()
        {
            m_List = new List<T>();
        }

        /// <summary>
        /// Virtual so a subclass can update its own lookup structures alongside the list.
        /// </summary>
        public virtual void Add(T Item)
        {
            m_List.Add(Item);
        }

        /// <summary>
        /// Same as the indexer: an index outside 0 to Count-1 throws ArgumentOutOfRangeException
        /// from List&lt;T&gt;.
        /// </summary>
        protected T BaseGetItem(int index)
        {
            return m_List[index]; 
        }

        public T this[int index]
        {
            get { return m_List[index]; }
        }

        public bool Contains(T item)
        {
            return m_List.Contains(item); 
        }

        public void CopyTo(Array arr, int index)
        {
            ((ICollection)m_List).CopyTo(arr, index); 
        }

        public bool IsSynchronized {
            get { return false; } }
        public object SyncRoot { get { return m_List; } }
        /// <summary>
        /// A foreach over a variable of this class type binds to this non-generic method, so
        /// elements arrive as object and are cast to the loop variable's type.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_List.GetEnumerator(); 
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return m_List.GetEnumerator(); 
        }

        /// <summary>
        /// Sorts the stored list in place, so later index reads see the new order.
        /// </summary>
        public void Sort(IComparer<T> comparer)
        {
            m_List.Sort(comparer); 
        }

        public int Count
        {
            get { return m_List.Count; }
        }
    }

    /// <summary>
    /// Same members and behavior as CollectionBaseX&lt;T&gt;.
    /// </summary>
    public class CollectionBaseY<T> : ICollection, IEnumerable<T>
    {
        private List<T> m_List;

        protected CollectionBaseY()
        {
            m_List = new List<T>();
        }

        public virtual void Add(T Item)
        {
            m_List.Add(Item);
        }

        protected T BaseGetItem(int index)
        {
            return m_List[index];
        }

        public T this[int index]
        {
            get { return m_List[index]; }
        }

        public bool Contains(T item)
        {
            return m_List.Contains(item);
        }

        public void CopyTo(Array arr, int index)
        {
            ((ICollection)m_List).CopyTo(arr, index);
        }

        public bool IsSynchronized
        {
            get { return false; }
        }
        public object SyncRoot { get { return m_List; } }
        public IEnumerator GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        public void Sort(IComparer<T> comparer)
        {
            m_List.Sort(comparer);
        }

        public int Count
        {
            get { return m_List.Count; }
        }
    }
}
