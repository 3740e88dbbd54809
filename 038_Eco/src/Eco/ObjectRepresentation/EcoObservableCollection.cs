/*
 * Wraps an Eco object list so that WPF and WinForms binding can observe it. Reads and writes are
 * forwarded to the wrapped IEcoList, and change notification comes from an EventSubscriber
 * attached to the list's value. The constructor only puts the instance on the display queue; the
 * subscription itself is placed in NotifyOnIdle. Each time the subscriber fires, subs_Receive
 * raises a full Reset on every notification channel and queues the instance again, so NotifyOnIdle
 * renews the subscription. Generic Add, Clear and Remove also raise Count and Item[] property
 * changes, while the IBindingList sorting, searching and indexing members are not supported.
 */
using System.ComponentModel;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Eco.ObjectImplementation;
using System.Collections.Specialized;
using Eco.Subscription;

namespace Eco.ObjectRepresentation
{
    public class EcoObservableCollection<T>
      : IBindingList, System.Collections.IList, ICollection<T>, INotifyCollectionChanged, INotifyPropertyChanged, Eco.Handles.INotifyOnIdle
            where T : class , IEcoObject
    {
        /// <summary>
        /// The wrapped list. Every member delegates to it, either through its own members or
        /// through its IList and ICollection views.
        /// </summary>
        readonly IEcoList<T> list;

        /// <summary>
        /// Receives change signals once NotifyOnIdle has subscribed it to the list's value; its
        /// Receive event drives subs_Receive.
        /// </summary>
        EventSubscriber subs = new EventSubscriber();


        /// <summary>
        /// The handler is attached before the instance is queued, so it is in place by the time
        /// NotifyOnIdle subscribes.
        /// </summary>
        public EcoObservableCollection(IEcoList<T> list)
        {
            this.list = list;
            subs.Receive += new System.EventHandler(subs_Receive);
            Eco.Handles.DisplayQueue.Add(this);
        }

        /// <summary>
        /// Sends no per-item events. Consumers get a Reset from CollectionChanged and from
        /// ListChanged (index -1, since no single item is meant), plus Count and Item[] property
        /// changes, and must re-read the whole list.
        /// </summary>
        void subs_Receive(object sender, System.EventArgs e)
        {



            if (CollectionChanged != null)
            {
                var ch = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                CollectionChanged(this, ch);


            }
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");

            if (ListChanged != null)
            {
                var ch2 = new ListChangedEventArgs(ListChangedType.Reset, -1);
                ListChanged(this, ch2);
            }



            // Re-queues this instance so that NotifyOnIdle runs again on a later idle pass and
            // subscribes the subscriber to the list value anew.
            Eco.Handles.DisplayQueue.Add(this);




        }
        #region INotifyCollectionChanged Members

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion
        #region ICollection<T> Members

        /// <summary>
        /// Fires the Count and Item[] notifications first and then adds to the wrapped list; any
        /// Reset arrives later through the subscriber.
        /// </summary>
        public void Add(T item)
        {
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");

            list.Add(item);
        }

        /// <summary>
        /// Reachable only through ICollection&lt;T&gt;; IList.Clear is a separate path that
        /// forwards straight to the wrapped list without raising property changes here.
        /// </summary>
        void System.Collections.Generic.ICollection<T>.Clear()
        {
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");

            list.Clear();
        }

        public bool Contains(T item)
        {
            return list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return list.Count; }
        }

        public bool IsReadOnly
        {
            get { return list.IsReadOnly; }
        }


        public bool Remove(T item)
        {
            OnPropertyChanged("Count");
            OnPropertyChanged("Item[]");

            return list.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #endregion

        #region INotifyOnIdle Members

        /// <summary>
        /// Subscribes the subscriber to the wrapped list's value; the display queue calls it first
        /// after construction and again after each received change.
        /// </summary>
        void Eco.Handles.INotifyOnIdle.NotifyOnIdle()
        {
            list.AsIObjectList.SubscribeToValue(subs.AsISubscriber);
        }

        #endregion

        #region INotifyPropertyChanged Members


        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IBindingList Members

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            throw new System.NotSupportedException();
        }

        object IBindingList.AddNew()
        {
            throw new System.NotSupportedException();
        }

        bool IBindingList.AllowEdit
        {
            get { throw new System.NotSupportedException(); }
        }

        bool IBindingList.AllowNew
        {
            // New and removed items are allowed exactly when the underlying object list is not
            // read-only, whereas AllowEdit throws NotSupportedException.
            get { return !list.AsIObjectList.ReadOnly; }
        }

        bool IBindingList.AllowRemove
        {
            get { return !list.AsIObjectList.ReadOnly; }
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new System.NotSupportedException();

        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new System.NotSupportedException();
        }

        bool IBindingList.IsSorted
        {
            get { return false; }
        }

        public event ListChangedEventHandler ListChanged;

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            throw new System.NotSupportedException();
        }

        void IBindingList.RemoveSort()
        {
            throw new System.NotSupportedException();
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { throw new System.NotSupportedException(); }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { throw new System.NotSupportedException(); }
        }

        /// <summary>
        /// Reports change notification as supported because subs_Receive raises ListChanged, as a
        /// Reset.
        /// </summary>
        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return false; }
        }

        #endregion

        #region IList Members

        /// <summary>
        /// The non-generic IList members forward through an as-cast of the wrapped list. If that
        /// list does not implement IList, the cast yields null and each call throws
        /// NullReferenceException.
        /// </summary>
        int IList.Add(object value)
        {
            return (this.list as IList).Add(value);
        }

        void IList.Clear()
        {
            (this.list as IList).Clear();
        }

        bool IList.Contains(object value)
        {
            return (this.list as IList).Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return (this.list as IList).IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            (this.list as IList).Insert(index, value);
        }

        bool IList.IsFixedSize
        {
            get { return (this.list as IList).IsFixedSize; }
        }

        bool IList.IsReadOnly
        {
            get { return (this.list as IList).IsReadOnly; }
        }

        void IList.Remove(object value)
        {
            (this.list as IList).Remove(value);
        }

        void IList.RemoveAt(int index)
        {
            (this.list as IList).RemoveAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return (this.list as IList)[index];
            }
            set
            {
                (this.list as IList)[index] = value;
            }
        }

        #endregion

        #region ICollection Members

        void ICollection.CopyTo(System.Array array, int index)
        {
            (this.list as ICollection).CopyTo(array, index);
        }

        int ICollection.Count
        {
            get { return this.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { throw new System.NotSupportedException(); }
        }

        object ICollection.SyncRoot
        {
            // The wrapper itself serves as the lock object, not the wrapped list.
            get { return this; }
        }

        #endregion
    }
}
