/*
 * Shows an IObjectList as a typed IEcoList<T> and as a non-generic IList for data binding. All
 * state lives in the wrapped list. Each member converts elements between T and the list's object
 * instances with ToT and ToIObject, then delegates. The non-generic members cast to T and call the
 * generic ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// The typed list a generated class shows for an association end with many objects; it
    /// reads and writes the IObjectList of the member.
    /// </summary>
    public sealed class EcoListAdapter<T> : IEcoList<T>, IList
    {
        private readonly IObjectList m_List;

        public EcoListAdapter(IObjectList list)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            m_List = list;
        }

        public IObjectList AsIObjectList
        {
            get { return m_List; }
        }

        /// <summary>
        /// A generated-class instance that is a T is returned as is; otherwise the instance itself
        /// is cast. So T may also be an object-representation interface, and a T that fits neither
        /// throws InvalidCastException.
        /// </summary>
        private static T ToT(IObjectInstance obj)
        {
            object value = obj == null ? null : obj.AsObject;
            if (value is T)
                return (T)value;
            return (T)(object)obj;
        }

        private static IObject ToIObject(object value)
        {
            return SingleLinkPropertyImpl.ToIObject(value);
        }

        public T this[int index]
        {
            get { return ToT(m_List[index]); }
            set { m_List[index] = ToIObject(value).ObjectInstance; }
        }

        public int Count
        {
            get { return m_List.Count; }
        }

        public bool IsReadOnly
        {
            get { return m_List.ReadOnly; }
        }

        public void Add(T item)
        {
            m_List.Add(ToIObject(item));
        }

        public void Clear()
        {
            m_List.Clear();
        }

        public bool Contains(T item)
        {
            // Null is never contained and is not converted.
            return item != null && m_List.Contains(ToIObject(item));
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Copies in enumeration order from arrayIndex on; an array that is too short throws
            // IndexOutOfRangeException.
            foreach (T item in this)
                array[arrayIndex++] = item;
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (IObjectInstance obj in m_List)
                yield return ToT(obj);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int IndexOf(T item)
        {
            return item == null ? -1 : m_List.IndexOf(ToIObject(item));
        }

        public void Insert(int index, T item)
        {
            m_List.Insert(index, ToIObject(item));
        }

        public bool Remove(T item)
        {
            // Checking Contains first makes an absent or null item return false without touching
            // the list.
            if (!Contains(item))
                return false;
            m_List.Remove(ToIObject(item));
            return true;
        }

        public void RemoveAt(int index)
        {
            m_List.RemoveAt(index);
        }

        // IList, for binding

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (T)value; }
        }

        int IList.Add(object value)
        {
            Add((T)value);
            // The new item is reported at the last position, Count - 1.
            return Count - 1;
        }

        bool IList.Contains(object value)
        {
            // Null and values of another type are not T, so they give false here, -1 in IndexOf
            // and no change in Remove.
            return value is T && Contains((T)value);
        }

        int IList.IndexOf(object value)
        {
            return value is T ? IndexOf((T)value) : -1;
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (T)value);
        }

        void IList.Remove(object value)
        {
            if (value is T)
                Remove((T)value);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (T item in this)
                array.SetValue(item, index++);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            // The wrapped list is the sync root, so locking on the adapter and on the list use one
            // object.
            get { return m_List; }
        }
    }
}
