/*
 * Base for collection-valued elements, holding the items in an ElementCollectionContentImpl that
 * copies share until one of them writes. The copy constructor takes the source's content through
 * ShareContent, which marks both sides as shared. Each mutator first calls EnsureListPrivate,
 * which gives the writer its own copy. Reads call AutoSubscribe, so the context's current
 * auto-subscriber, if any, subscribes to a mutable collection. Mutators report through the virtual
 * hooks ElementAdded, MajorChange and ValueChanged, which do nothing here; ReadOnly and the
 * cloning methods are also left to subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.Interfaces;

namespace Eco.ObjectRepresentation.Impl
{
	public abstract class ElementCollectionImpl: IElementCollection, ICollectionContentImplProvider
	{
		protected abstract IElement CloneToConstantImpl();
		protected abstract IElement CloneToVariableImpl();
		public abstract bool ReadOnly
		{
			get;
		}
		public abstract bool SupportsAddNew
		{
			get;
		}

		protected IElementImplContext ElementImplContext
		{
			get
			{
				return m_ElementImplContext;
			}
		}

		/// <summary>
		/// Only mutable collections register the auto-subscriber; read-only ones return without
		/// subscribing.
		/// </summary>
		protected void AutoSubscribe()
		{
			if (! Mutable)
				return;
			ISubscriber autoSubscriber = m_ElementImplContext.CurrentAutoSubscriber;
			if (autoSubscriber != null)
				SubscribeToValue(autoSubscriber);
		}

		public virtual IEnumerator GetEnumerator()
		{
			AutoSubscribe();
			return m_Content.GetEnumerator();
		}
		public void CopyTo(Array array, int index)
		{
			AutoSubscribe();
			m_Content.CopyTo(array,index);
		}
		object ICollection.SyncRoot
		{
			get
			{
				// Makes the content private first, so the returned object belongs to this
				// collection alone.
				EnsureListPrivate();
				return m_Content;
			}
		}
		bool ICollection.IsSynchronized 
		{ 
			get 
			{
				return false;
			} 
		}

		ElementCollectionContentImpl ICollectionContentImplProvider.ShareContent()
		{
			// Marks this side shared as well, so whichever of the two collections writes first
			// copies the content instead of changing the other's.
			m_ContentShared = true;
			return m_Content;
		}

		ElementCollectionContentImpl ICollectionContentImplProvider.GetContent()
		{
			return m_Content;
		}
		public int GetIsEqualHashCode()
		{
			AutoSubscribe();
			return m_Content.GetIsEqualHashCode();
		}

		public bool Ordered 
		{
			get
			{
				// Sequence and OrderedSet count as ordered; with no collection type the collection
				// is unordered.
				if (UmlCollectionType != null)
				{
					CollectionTypeKind ck = UmlCollectionType.Kind;
					return ck == CollectionTypeKind.Sequence || ck == CollectionTypeKind.OrderedSet;
				}
				return
					false;
			}
		}
		public bool NoDuplicates
		{
			get
			{
				// Set and OrderedSet reject duplicates; with no collection type duplicates are
				// allowed.
				if (UmlCollectionType != null)
				{
					CollectionTypeKind ck = UmlCollectionType.Kind;
					return ck == CollectionTypeKind.OrderedSet || ck == CollectionTypeKind.Set;
				}
				return
					false;
			}
		}

		/// <summary>
		/// Copy-on-write step: replaces shared content with a copy (an array when not Mutable) and
		/// clears the flag, so later writes touch only this collection.
		/// </summary>
		private void EnsureListPrivate()
		{
			if (m_ContentShared)
			{
				m_Content = new ElementCollectionContentImpl(m_Content,Mutable,ElementImplContext);
				m_ContentShared = false;
			}
		}
		/// <summary>
		/// Null stands for an empty collection, and any other value that is not an ICollection
		/// throws. The new content is built with this collection's duplicate rule and element type.
		/// The hooks run only when the new content differs from the current content under this
		/// collection's ordering.
		/// </summary>
		private void SetValue(object value)
		{
			ICollection newValue;
			if (value == null)
				newValue = new object[0];
			else
				newValue = value as ICollection;
			if (newValue == null)
				throw new ArgumentTypeException(typeof(ICollection));
			
			ElementCollectionContentImpl newElementCollectionContentImpl =
				new ElementCollectionContentImpl(this.NoDuplicates,newValue,ReadOnly,UmlCollectionType.ElementType,ElementImplContext);
			// On first assignment the new content is installed before the comparison, so it is
			// compared with itself.
			if (m_Content == null)
				m_Content = newElementCollectionContentImpl;
			if (!m_Content.IsEqual(newElementCollectionContentImpl,Ordered))
			{
				m_Content = newElementCollectionContentImpl;
				MajorChange();
				ValueChanged();
				// The new content belongs to this collection alone.
				m_ContentShared = false;
			}
		}
		
		/// <summary>
		/// A read-only request on an already read-only collection returns this instance; otherwise
		/// the subclass makes a constant or variable clone.
		/// </summary>
		public IElement CloneValue(bool readOnly)
		{
			AutoSubscribe();
			if (readOnly)
			{
				if (ReadOnly)
					return this;
				else
					return CloneToConstantImpl();
			}
			else
				return CloneToVariableImpl();
		}

		/// <summary>
		/// Equality requires another collection of the same collection type and the same
		/// orderedness, then the content comparison: pairwise when ordered, as multisets otherwise.
		/// </summary>
		public bool IsEqual(IElement element)
		{
			AutoSubscribe();
			IElementCollection em = element as IElementCollection;
			if (em == null)
				return false;
			if (! (em.UmlCollectionType.CollectionKinds.CollectionType == UmlCollectionType.CollectionKinds.CollectionType))
				return false;
			CollectionTypeKind ck = em.UmlCollectionType.Kind;
			bool ordered = ck == CollectionTypeKind.Sequence || ck == CollectionTypeKind.OrderedSet;
			if (ordered != this.Ordered)
				return false;
			return m_Content.IsEqual(em,Ordered);
		}

		/// <summary>
		/// Element types related by IsA are taken as they are; types that only conform are first
		/// converted through ConvertAsObject; anything else throws ArgumentNonConformException.
		/// </summary>
		public void Assign(IElement element)
		{
			if (element == null)
				throw new System.ArgumentNullException("element");
			if (ReadOnly)
				throw new System.InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
			IElementCollection collection = element as IElementCollection;
			if (collection == null)
				throw new ArgumentTypeException(typeof(IElementCollection));
			if (collection.UmlCollectionType.ElementType.IsA(UmlCollectionType.ElementType))
				SetValue(collection);
			else
			{
				if (collection.UmlCollectionType.ElementType.ConformsTo(UmlCollectionType.ElementType))
					SetValue(collection.UmlCollectionType.ConvertAsObject(element.AsObject,UmlCollectionType.ElementType));
				else
					throw new ArgumentNonConformException(element.UmlType.Name,UmlCollectionType.Name);
			}
		}

		virtual public void SubscribeToValue(ISubscriber subscriber)
		{
		}
		
		protected virtual void ValueChanged()
		{
		}

		protected virtual void ElementAdded(IElement element)
		{
		}

		protected virtual void MajorChange()
		{
		}

		/// <summary>
		/// Both fields are set before SetValue because it reads the collection type's element type
		/// and the context.
		/// </summary>
		protected ElementCollectionImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, object value)
		{
			m_UmlCollectionType = umlCollectionType;
			m_ElementImplContext = elementImplContext;
			SetValue(value);
		}

		/// <summary>
		/// Shares the source's content instead of copying it; the first write on either side makes
		/// a private copy.
		/// </summary>
		protected ElementCollectionImpl(IElementImplContext elementImplContext, ElementCollectionImpl value)
		{
			if (value == null)
				throw new System.ArgumentNullException("value");
			m_UmlCollectionType = value.UmlCollectionType;
			m_Content = ((ICollectionContentImplProvider)value).ShareContent();
			m_ContentShared = true;
			m_ElementImplContext = elementImplContext;
		}


		public virtual ContentType ContentType
		{
			get
			{
				return ContentType.Collection;
			}
		}
		
		public IElementCollection GetAsCollection()
		{
			AutoSubscribe();
			return this;
		}

		public virtual bool Mutable
		{
			get
			{
				return !ReadOnly;
			}
		}
		public bool IsProperty 
		{
			get 
			{
				return false;
			}
		}
		public IClassifier UmlType
		{
			get
			{
				return m_UmlCollectionType;
			}
		}

		public IEcoServiceProvider ServiceProvider
		{
			get
			{
				return m_ElementImplContext == null ? null : m_ElementImplContext.ServiceProvider;
			}
		}

		/// <summary>
		/// Raised through the collection's own subscriptions, so a collection that publishes no
		/// changes (a constant) never raises it.
		/// </summary>
		event EventHandler IElement.ValueChanged
		{
			add
			{
				// The event object is created on the first subscription only.
				if (m_ValueChangedEvent == null)
					m_ValueChangedEvent = new ElementValueChangedEvent(this);
				m_ValueChangedEvent.Add(value);
			}
			remove
			{
				if (m_ValueChangedEvent != null)
					m_ValueChangedEvent.Remove(value);
			}
		}

		ElementValueChangedEvent m_ValueChangedEvent;
		protected IElement InternalGetByIndex(int index)
		{
			return m_Content[index];
		}
		protected virtual IElement GetByIndex(int index)
		{
			return InternalGetByIndex(index);
		}

		public object AsObject
		{
			get
			{
				// Builds a new array typed to the element type's runtime type, or object when
				// there is none, with each element's AsObject at the same index.
				AutoSubscribe();
				Type innerType = (UmlType as ICollectionType).ElementType.ObjectType;
				if (innerType == null)
					innerType = typeof(object);
				Array ret = Array.CreateInstance(innerType, Count);
				int c = Count;
				while (c-- > 0)
				{
					object itemValue = this.GetByIndex(c).AsObject;

					ret.SetValue(itemValue,c);
				}
				return ret;
			}
			set
			{
				// Unlike the constructor path, null is rejected here rather than read as an empty
				// collection.
				if (value == null)
					throw new System.ArgumentNullException("value");
				if (ReadOnly)
					throw new System.InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
				SetValue(value);
			}
		}

		T IElement.GetValue<T>()
		{
			throw new NotSupportedException(InterfacesStringRes.sUseGetAsCollection);
		}

		void IElement.SetValue<T>(T value)
		{
			AsObject = value;
		}

		System.Collections.Generic.IList<T> IElement.GetAsIList<T>()
		{
			// Filled from the last index down and then reversed, so the list follows index order;
			// the result is a read-only wrapper over a new list.
			AutoSubscribe();
			List<T> tmp = new List<T>(Count);
			int c = Count;
			while (c-- > 0)
				tmp.Add((T) this.GetByIndex(c).AsObject);
			tmp.Reverse();
			return tmp.AsReadOnly();
		}

		public ICollectionType UmlCollectionType
		{
			get
			{
				return m_UmlCollectionType;
			}
		}

		private void CheckValue(IElement value)
		{
			if (value == null)
				throw new System.ArgumentNullException("value");
			// With no element type, any non-null element passes.
			if (UmlCollectionType.ElementType != null)
				if (!value.UmlType.IsA(UmlCollectionType.ElementType))
					throw new ArgumentNonConformException(value.UmlType.Name, UmlCollectionType.ElementType.Name);
		}
		public void Add(IElement value)
		{
			if (ReadOnly)
				throw new System.InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
			this.InternalAdd(value,true);
		}

		protected void InternalAdd(IElement value, bool sendValueChanged)
		{
			// ValueChanged fires only when the count changed, so an add skipped as a duplicate
			// raises no change, though ElementAdded still runs.
			int countBefore = Count;
			EnsureListPrivate();
			CheckValue(value);
			m_Content.Add(value);
			ElementAdded(value);
			if (sendValueChanged && Count != countBefore)
				ValueChanged();
		}

		protected void InternalClear(bool sendValueChanged)
		{
		    // Clearing an empty collection does nothing; otherwise MajorChange always runs, and
		    // ValueChanged only when asked.
		    EnsureListPrivate();
		    if (Count != 0)
		    {
		        m_Content.Clear();
		        MajorChange();
				if(sendValueChanged)
					ValueChanged();
		    }
		}

		public void Clear()
		{
			if (ReadOnly)
				throw new System.InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
			InternalClear(true);
		}

		public bool Contains(IElement value)
		{
			AutoSubscribe();
			return m_Content.Contains(value);
		}

		public int IndexOf(IElement value)
		{
			AutoSubscribe();
			return m_Content.IndexOf(value);
		}
		public void Insert(int index, IElement value)
		{
			// Raises ValueChanged even when, with duplicates disallowed, an existing element is
			// only moved.
			if (ReadOnly)
				throw new System.InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
			EnsureListPrivate();
			CheckValue(value);
			m_Content.Insert(index,value);
			ElementAdded(value);
			ValueChanged();
		}

		public void Remove(IElement value)
		{
			if (ReadOnly)
				throw new System.InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
			this.InternalRemove(value,true);
		}

		protected void InternalRemove(IElement value, bool sendValueChanged)
		{
			// Comparing counts shows whether anything was removed; removing an absent value raises
			// nothing.
			int countBefore = Count;
			EnsureListPrivate();
			m_Content.Remove(value);
			if (sendValueChanged && Count != countBefore)
				ValueChanged();
		}
		
		public void RemoveAt(int index)
		{
			// Gated by the virtual SupportsRemoveAt rather than by ReadOnly directly, so
			// subclasses can set it separately.
			if (! SupportsRemoveAt)
				throw new System.InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
			InternalRemoveAt(index,true);
		}

		virtual public void InternalRemoveAt(int index, bool sendValueChanged)
		{
			EnsureListPrivate();
			m_Content.RemoveAt(index);
			if (sendValueChanged)
				ValueChanged();
		}

		virtual public void EnsureRange(int fromIndex, int toIndex)
		{
		}

		public IElement this[int index]
		{
			get
			{
				AutoSubscribe();
				return GetByIndex(index);
			}
			set
			{
				if (ReadOnly)
					throw new System.InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);

				// The value is checked before the content is made private, so a rejected value
				// leaves shared content shared.
				CheckValue(value);
				EnsureListPrivate();
				m_Content[index] = value;
				ElementAdded(value);
				ValueChanged();
			}
		}

		public bool SupportsMove
		{
			get
			{
				return ! ReadOnly;
			}
		}
		public void Move(int fromPos, int toPos)
		{
			if (ReadOnly)
				throw new System.InvalidOperationException(InterfacesStringRes.sElementIsReadOnly);
			EnsureListPrivate();
			// Move raises ValueChanged so subscribers see the new order.
			m_Content.Move(fromPos,toPos);
			ValueChanged();
		}

		public int Count 
		{
			get
			{
				AutoSubscribe();
			    return m_Content.Count;
			}
		}
		public virtual bool SupportsRemoveAt
		{
			get
			{
				return ! ReadOnly;
			}
		}
		public virtual IElement AddNew()
		{
			throw new System.NotSupportedException();
		}

		private readonly ICollectionType m_UmlCollectionType;
		ElementCollectionContentImpl m_Content;
		bool m_ContentShared;
	
		readonly IElementImplContext m_ElementImplContext;
	}
}
