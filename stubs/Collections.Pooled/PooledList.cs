// Stand-in for Collections.Pooled.PooledList<T> (package not served here): a list that hands on to
// List<T>; Dispose empties it. Members are virtual because the framework's ObjectIdList overrides them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Collections.Pooled
{
  [Serializable]
  public class PooledList<T> : IList<T>, IReadOnlyList<T>, IList, IDisposable
  {
    /// <summary>
    /// A plain List&lt;T&gt; holds the items: unlike Collections.Pooled, which rents its backing
    /// array from an ArrayPool, nothing is pooled here, and Dispose only clears the list.
    /// </summary>
    private readonly List<T> items;

    public PooledList() { items = new List<T>(); }
    public PooledList(int capacity) { items = new List<T>(capacity); }
    public PooledList(IEnumerable<T> collection) { items = new List<T>(collection); }

    public virtual T this[int index] { get { return items[index]; } set { items[index] = value; } }
    public int Count { get { return items.Count; } }
    public int Capacity { get { return items.Capacity; } set { items.Capacity = value; } }
    public bool IsReadOnly { get { return false; } }

    public virtual void Add(T item) { items.Add(item); }
    public virtual bool Remove(T item) { return items.Remove(item); }
    public virtual void Clear() { items.Clear(); }
    public virtual void Sort() { items.Sort(); }
    public void AddRange(IEnumerable<T> collection) { items.AddRange(collection); }
    public bool Contains(T item) { return items.Contains(item); }
    public int IndexOf(T item) { return items.IndexOf(item); }
    public void Insert(int index, T item) { items.Insert(index, item); }
    public void RemoveAt(int index) { items.RemoveAt(index); }
    public void CopyTo(T[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }
    public T[] ToArray() { return items.ToArray(); }
    public List<T>.Enumerator GetEnumerator() { return items.GetEnumerator(); }
    IEnumerator<T> IEnumerable<T>.GetEnumerator() { return items.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    public virtual void Dispose() { items.Clear(); }

    object IList.this[int index] { get { return this[index]; } set { this[index] = (T)value; } }
    bool IList.IsFixedSize { get { return false; } }
    bool ICollection.IsSynchronized { get { return false; } }
    object ICollection.SyncRoot { get { return ((ICollection)items).SyncRoot; } }
    int IList.Add(object value) { Add((T)value); return Count - 1; }
    bool IList.Contains(object value) { return value is T && Contains((T)value); }
    int IList.IndexOf(object value) { return value is T ? IndexOf((T)value) : -1; }
    void IList.Insert(int index, object value) { Insert(index, (T)value); }
    void IList.Remove(object value) { if (value is T) Remove((T)value); }
    void ICollection.CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
  }
}
