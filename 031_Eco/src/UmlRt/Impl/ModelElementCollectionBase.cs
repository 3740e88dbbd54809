/*
 * Implements model-element collections that pair a list, kept in insertion order, with a
 * case-insensitive name index for lookups by name. ModelElementNamedCollectionBase builds on
 * CollectionBaseX and adds name-sorted copies. ModelElementCollectionBaseY<T> holds its own list
 * and constrains items to a model-element type. Through the IModelElementCollection interface a
 * name lookup that misses throws, while the public GetItemByName returns a default value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Interfaces;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
    public class ModelElementNamedCollectionBase : CollectionBaseX<IModelElement>, IModelElementCollection
    {
        /// <summary>
        /// Names differing only in case map to one key, so adding two such elements makes
        /// Dictionary.Add throw ArgumentException. A null name throws ArgumentNullException.
        /// </summary>
        private Dictionary<string, IModelElement> m_NameDictionary = new Dictionary<string, IModelElement>(StringComparer.InvariantCultureIgnoreCase);

        public override void Add(IModelElement item)
        {
            base.Add(item);
            m_NameDictionary.Add(item.Name, item);
        }

        private class NameComparer : IComparer<IModelElement>
        {
            public int Compare(IModelElement x, IModelElement y)
            {
                // String.Compare here is case-sensitive and culture-aware, unlike the
                // case-insensitive name lookup.
                return String.Compare(x.Name, y.Name);
            }
        }

        protected object BaseGetItemByName(string name)
        {
            return GetItemByName(name);
        }

        public IModelElement GetItemByName(string Name)
        {
            IModelElement result;
            // A missing name leaves result null rather than throwing.
            m_NameDictionary.TryGetValue(Name, out result);
            return result;
        }

        IModelElement IModelElementCollection.GetItemByName(string Name)
        {
            // The dictionary indexer throws KeyNotFoundException when the name is absent.
            return m_NameDictionary[Name];
        }

        IModelElement IModelElementCollection.this[int index]
        {
            get { return this[index]; }
        }

        bool IModelElementCollection.Contains(IModelElement item)
        {
            // Null is answered with false without searching the list.
            if (item != null)
                return Contains(item);
            else
                return false;
        }


        /// <summary>Returns a list of elements ordered by name.</summary>
        public IList<IModelElement> OrderedByName()
        {
            // The sort runs on a copy, so the collection's own insertion order is untouched.
            List<IModelElement> result = new List<IModelElement>();
            foreach (IModelElement me in this)
                result.Add(me);
            result.Sort(new NameComparer());
            return result;
        }
    }

    public class ModelElementCollectionBaseY<T> : IEnumerable<T>, IModelElementCollection, ICollection
        where T : IModelElement
    {
        private List<T> m_List;

        protected ModelElementCollectionBaseY()
        {
            m_List = new List<T>();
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

        /// <summary>
        /// Same case-insensitive name index as in ModelElementNamedCollectionBase. Add fills both
        /// the list and this dictionary.
        /// </summary>
        private Dictionary<string, T> m_NameDictionary = new Dictionary<string, T>(StringComparer.InvariantCultureIgnoreCase);

        public virtual void Add(T item)
        {
            m_List.Add(item); 
            m_NameDictionary.Add(item.Name, item);
        }

        protected object BaseGetItemByName(string name)
        {
            return GetItemByName(name);
        }

        public T GetItemByName(string Name)
        {
            T result;
            // A missing name returns default(T), which is null when T is a reference type.
            m_NameDictionary.TryGetValue(Name, out result);
            return result;
        }

        IModelElement IModelElementCollection.GetItemByName(string Name)
        {
            return m_NameDictionary[Name];
        }

        IModelElement IModelElementCollection.this[int index]
        {
            get { return this[index]; }
        }

        bool IModelElementCollection.Contains(IModelElement item)
        {
            // Null, or an element of another model-element type, gives false.
            if (item is T)
                return Contains((T)item);
            else
                return false;
        }

    }

}
