using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Eco.ObjectRepresentation;
using Eco.Subscription;

namespace Eco.Handles
{
	/// <summary>
	/// The element of a rendering context as a bindable list of rendered tuples: one per item of a
	/// collection, or one for a single element, plus a null row as the tuple descriptor's
	/// NullRowMode says. The list is rebuilt lazily: a change of the element (or of the
	/// collection's content) marks it out of date and tells the context, which calls
	/// MakeListsCurrent (reading the list does so too).
	/// </summary>
	public sealed class RenderedList : IBindingList, ITypedList
	{
		private readonly ITupleListRenderingContext m_Context;
		private readonly object m_SyncRoot = new object();
		private readonly List<object> m_Items = new List<object>();
		private bool m_UpToDate;
		private ChangeAdapter m_ElementAdapter;
		private ChangeAdapter m_ContentAdapter;

		public RenderedList(ITupleListRenderingContext context)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			m_Context = context;
			m_ElementAdapter = new ChangeAdapter(this);
			m_Context.SubscribeToElement(m_ElementAdapter);
		}

		public event ListChangedEventHandler ListChanged;

		/// <summary>Rows for which this is false are left out of the list (a filter set on the handle).</summary>
		public Predicate<object> Filter
		{
			get { return m_Filter; }
			set
			{
				m_Filter = value;
				lock (m_SyncRoot)
					m_UpToDate = false;
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
		}
		private Predicate<object> m_Filter;

		public ITupleListRenderingContext Context
		{
			get { return m_Context; }
		}

		public object SyncRoot
		{
			get { return m_SyncRoot; }
		}

		/// <summary>
		/// A thread that cannot take SyncRoot may leave the refresh to the display queue instead.
		/// </summary>
		public bool CanYieldLock
		{
			get { return true; }
		}

		/// <summary>
		/// Rebuilds the rows if the element has changed since the last call. Rows of elements that
		/// are still listed are kept, so their cells keep their state.
		/// </summary>
		public void MakeListsCurrent()
		{
			Exception error = null;
			lock (m_SyncRoot)
			{
				if (m_UpToDate)
					return;
				m_UpToDate = true;
				List<object> old = new List<object>(m_Items);
				m_Items.Clear();

				if (m_ContentAdapter != null)
					m_ContentAdapter.Deactivate();
				m_ContentAdapter = new ChangeAdapter(this);

				try
				{
					IElement element = m_Context.OwnerEnabled ? m_Context.Element : null;
					List<IElement> elements = new List<IElement>();
					IElementCollection collection = element as IElementCollection;
					if (collection != null)
					{
						collection.SubscribeToValue(m_ContentAdapter);
						for (int i = 0; i < collection.Count; i++)
							elements.Add(collection[i]);
					}
					else if (element != null)
						elements.Add(element);

					NullRowMode mode = m_Context.TupleDescriptor.NullRowMode;
					bool nullFirst = false;
					bool nullLast = false;
					switch (mode)
					{
						case NullRowMode.NullRow:
						case NullRowMode.AsNullRow:
						case NullRowMode.AllowNullRow:
						case NullRowMode.WithNulls:
						case NullRowMode.Beginning:
							nullFirst = true;
							break;
						case NullRowMode.End:
						case NullRowMode.Last:
						case NullRowMode.AlwaysLast:
							nullLast = true;
							break;
						case NullRowMode.NullRowIfEmpty:
							nullFirst = elements.Count == 0;
							break;
						case NullRowMode.NullPlusNonzeroCount:
							nullFirst = elements.Count > 0;
							break;
					}

					if (nullFirst)
						m_Items.Add(TupleFor(null, old));
					foreach (IElement e in elements)
					{
						object tuple = TupleFor(e, old);
						if (m_Filter == null || m_Filter(tuple))
							m_Items.Add(tuple);
						else
							old.Add(tuple);
					}
					if (nullLast)
						m_Items.Add(TupleFor(null, old));
					SortItems();
				}
				catch (Exception e)
				{
					// The list stays marked up to date (and empty), so the error reaches the caller
					// once; the next change of the element marks it out of date again.
					old.AddRange(m_Items);
					m_Items.Clear();
					error = e;
				}

				foreach (object o in old)
				{
					RenderedTuple dropped = o as RenderedTuple;
					if (dropped != null)
					{
						dropped.PropertyChanged -= TuplePropertyChanged;
						dropped.ClearProperties();
					}
				}
			}
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
		}

		private object TupleFor(IElement element, List<object> old)
		{
			for (int i = 0; i < old.Count; i++)
			{
				RenderedTuple tuple = old[i] as RenderedTuple;
				if (tuple != null && (tuple.Element == element || (element != null && tuple.Element != null && element.IsEqual(tuple.Element))))
				{
					old.RemoveAt(i);
					return tuple;
				}
			}
			object result = m_Context.GetRenderedTupleForElement(element);
			INotifyPropertyChanged notifying = result as INotifyPropertyChanged;
			if (notifying != null)
				notifying.PropertyChanged += TuplePropertyChanged;
			return result;
		}

		/// <summary>
		/// A cell of a row has changed: bound lists are told which row (and column) to repaint.
		/// </summary>
		private void TuplePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			int index;
			lock (m_SyncRoot)
				index = m_Items.IndexOf(sender);
			if (index < 0)
				return;
			PropertyDescriptor column = string.IsNullOrEmpty(e.PropertyName) ? null : m_Context.TupleDescriptor.Find(e.PropertyName, false);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index, column));
		}

		private void EnsureCurrent()
		{
			if (!m_UpToDate)
				MakeListsCurrent();
		}

		private void OutOfDate()
		{
			if (!m_UpToDate)
				return;
			m_UpToDate = false;
			m_Context.PartOutOfDate();
		}

		/// <summary>
		/// Passes a list change on to the listeners; a change of the columns also drops the cells of
		/// the rows.
		/// </summary>
		public void SignalListChanged(ListChangedEventArgs args)
		{
			if (args.ListChangedType == ListChangedType.PropertyDescriptorAdded ||
				args.ListChangedType == ListChangedType.PropertyDescriptorChanged ||
				args.ListChangedType == ListChangedType.PropertyDescriptorDeleted)
			{
				lock (m_SyncRoot)
				{
					foreach (object o in m_Items)
					{
						RenderedTuple tuple = o as RenderedTuple;
						if (tuple != null)
							tuple.ClearProperties();
					}
				}
			}
			OnListChanged(args);
		}

		/// <summary>
		/// The columns have been rebuilt: the rows are rebuilt at the next read.
		/// </summary>
		public void TupleDescriptorChanged()
		{
			lock (m_SyncRoot)
				m_UpToDate = false;
			OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, -1));
		}

		/// <summary>The first column of the first row as text; empty for an empty list.</summary>
		public string FirstItemAsString
		{
			get
			{
				EnsureCurrent();
				lock (m_SyncRoot)
				{
					if (m_Items.Count == 0)
						return string.Empty;
					RenderedTuple tuple = m_Items[0] as RenderedTuple;
					return tuple == null ? string.Empty : tuple.GetFirstPropertyAsString;
				}
			}
		}

		/// <summary>
		/// Design-time rows: minRows rows that stand for no object, so a designer can show the
		/// columns without data.
		/// </summary>
		public void CreateTestData(int minRows)
		{
			lock (m_SyncRoot)
			{
				m_UpToDate = true;
				m_Items.Clear();
				for (int i = 0; i < minRows; i++)
					m_Items.Add(TupleFor(null, new List<object>()));
			}
		}

		private void OnListChanged(ListChangedEventArgs args)
		{
			ListChangedEventHandler handler = ListChanged;
			if (handler != null)
				handler(this, args);
		}

		#region IList
		public object this[int index]
		{
			get
			{
				EnsureCurrent();
				lock (m_SyncRoot)
					return m_Items[index];
			}
			set { throw new NotSupportedException(); }
		}

		public int Count
		{
			get
			{
				EnsureCurrent();
				lock (m_SyncRoot)
					return m_Items.Count;
			}
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		public bool IsFixedSize
		{
			get { return true; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public bool Contains(object value)
		{
			return IndexOf(value) >= 0;
		}

		public int IndexOf(object value)
		{
			EnsureCurrent();
			lock (m_SyncRoot)
				return m_Items.IndexOf(value);
		}

		public void CopyTo(Array array, int index)
		{
			EnsureCurrent();
			lock (m_SyncRoot)
				((ICollection)m_Items).CopyTo(array, index);
		}

		public IEnumerator GetEnumerator()
		{
			EnsureCurrent();
			lock (m_SyncRoot)
				return new List<object>(m_Items).GetEnumerator();
		}

		public int Add(object value)
		{
			throw new NotSupportedException();
		}

		public void Clear()
		{
			throw new NotSupportedException();
		}

		public void Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		public void Remove(object value)
		{
			throw new NotSupportedException();
		}

		public void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region IBindingList
		public bool AllowNew
		{
			get { return false; }
		}

		public bool AllowEdit
		{
			get { return true; }
		}

		public bool AllowRemove
		{
			get { return false; }
		}

		public bool SupportsChangeNotification
		{
			get { return true; }
		}

		public bool SupportsSearching
		{
			get { return false; }
		}

		public bool SupportsSorting
		{
			get { return true; }
		}

		public bool IsSorted
		{
			get { return m_SortProperty != null; }
		}

		public PropertyDescriptor SortProperty
		{
			get { return m_SortProperty; }
		}

		public ListSortDirection SortDirection
		{
			get { return m_SortDirection; }
		}

		public object AddNew()
		{
			throw new NotSupportedException();
		}

		public void AddIndex(PropertyDescriptor property)
		{
		}

		public void RemoveIndex(PropertyDescriptor property)
		{
		}

		/// <summary>
		/// Orders the rows by the property's values (nulls first), now and after each rebuild; rows
		/// with equal values keep their order.
		/// </summary>
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			lock (m_SyncRoot)
			{
				m_SortProperty = property;
				m_SortDirection = direction;
				if (m_UpToDate)
					SortItems();
			}
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		public void RemoveSort()
		{
			m_SortProperty = null;
		}

		private PropertyDescriptor m_SortProperty;
		private ListSortDirection m_SortDirection;

		private void SortItems()
		{
			if (m_SortProperty == null)
				return;
			PropertyDescriptor property = m_SortProperty;
			int sign = m_SortDirection == ListSortDirection.Descending ? -1 : 1;
			List<object> sorted = m_Items.Select((item, index) => new { item, index, key = property.GetValue(item) })
				.OrderBy(x => x.key, Comparer<object>.Create((a, b) => sign * System.Collections.Comparer.Default.Compare(a, b)))
				.ThenBy(x => x.index).Select(x => x.item).ToList();
			m_Items.Clear();
			m_Items.AddRange(sorted);
		}

		public int Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region ITypedList
		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			if (listAccessors == null || listAccessors.Length == 0)
				return m_Context.TupleDescriptor;
			RenderedTuplePropertyDescriptor first = listAccessors[0] as RenderedTuplePropertyDescriptor;
			if (first != null)
				return first.GetItemProperties(listAccessors, 1);
			return PropertyDescriptorCollection.Empty;
		}

		string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
		{
			if (listAccessors == null || listAccessors.Length == 0)
				return string.Empty;
			PropertyDescriptor last = listAccessors[listAccessors.Length - 1];
			return last == null ? string.Empty : last.Name;
		}
		#endregion

		/// <summary>
		/// Marks the list out of date when the element or the collection content changes.
		/// </summary>
		private sealed class ChangeAdapter : SubscriberAdapterBase
		{
			public ChangeAdapter(RenderedList list)
				: base(list)
			{
			}

			protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
			{
				((RenderedList)actualSubscriber).OutOfDate();
			}
		}
	}
}
