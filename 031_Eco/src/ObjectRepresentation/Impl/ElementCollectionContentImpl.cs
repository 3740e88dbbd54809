/*
 * Stores the elements of a collection value as a list, alongside a counting multiset (BagImpl)
 * that maps each element to how many times it occurs, matched under
 * ElementEqualHash.EqualityComparer. The multiset is built from the list only when a lookup needs
 * it: Contains or Remove at 12 or more elements, or an unordered comparison. Add, Insert, Remove
 * and the indexer keep it in step, and it is dropped once the collection shrinks to 8 or fewer.
 * Removals from large collections are deferred into a second multiset, and the List getter
 * compacts them out of the stored list on its next access, so list reads go through that getter
 * rather than the field.
 */
using System;
using System.Collections;
using Eco.Interfaces;

namespace Eco.ObjectRepresentation.Impl
{
	/// <summary>
	/// Multiset: the hashtable maps each distinct value to its boxed occurrence count, and m_Count
	/// holds the total over all values, so Count includes duplicates.
	/// </summary>
	internal sealed class BagImpl
	{
		/// <summary>
		/// Shared boxed count for a first occurrence, so adding a new value does not box a fresh 1.
		/// </summary>
		private static readonly object BoxedOne = 1;
		public BagImpl(int capacity, IEqualityComparer ec)
		{
			m_Hashtable = new Hashtable(capacity, ec);
		}
		public BagImpl(IEqualityComparer ec)
		{
			m_Hashtable = new Hashtable(ec);
		}
		public int Count
		{
			get
			{
				return m_Count;
			}
		}

		/// <summary>
		/// Absent values have no entry, so the null lookup maps to zero.
		/// </summary>
		public int Occurrence(object value)
		{
			object count = m_Hashtable[value];
			if (count != null)
				return (int)count;
			else
				return 0;
		}
		
		public bool Contains(object value)
		{
			return m_Hashtable.Contains(value);
		}

		/// <summary>
		/// Equal when both hold the same distinct values with the same counts; the two size checks
		/// reject most mismatches before the per-value loop.
		/// </summary>
		public bool Equals(BagImpl bi)
		{
		    if (m_Hashtable.Count != bi.m_Hashtable.Count)
		        return false;
		
		    if (Count != bi.Count)
		        return false;
		
		    foreach (DictionaryEntry de in m_Hashtable)
		    {
		        if (!de.Value.Equals(bi.Occurrence(de.Key)))
		            return false;
		    }
		    return true;
		}

		/// <summary>
		/// A new value starts at the shared boxed 1, and an existing one is re-boxed one higher;
		/// adding x twice leaves x at 2 and Count at 2.
		/// </summary>
		public void Add(object value)
		{
			object count = m_Hashtable[value];
			if (count == null)
				count = BoxedOne;
			else
				count = (int)count + 1;

			m_Hashtable[value] = count;
			m_Count += 1;
		}

		/// <summary>
		/// Removing an absent value does nothing and leaves Count unchanged; removing the last
		/// occurrence deletes the key, so Contains turns false exactly when the count reaches zero.
		/// </summary>
		public void Remove(object value)
		{
			object c = m_Hashtable[value];
			if (c == null)
				return;
			int count = (int)c;
			if (count == 1)
				m_Hashtable.Remove(value);
			else
				m_Hashtable[value] = count - 1;
			m_Count--;
		}

		private int m_Count;
		readonly Hashtable m_Hashtable;
	}
	internal sealed class ElementCollectionContentImpl
	{
		/// <summary>
		/// At this count and above, Contains and Remove use the multiset instead of a linear scan.
		/// </summary>
		const int CreateHashCount = 12;
		/// <summary>
		/// RemoveFromHash discards the multiset when Count is at or below this, leaving it to be
		/// rebuilt on demand.
		/// </summary>
		const int RemoveHashCount = 8;
		readonly bool m_NoDuplicates;
		readonly IList m_List;
		BagImpl m_BagImpl;
		/// <summary>
		/// Values whose removal is pending; non-null only while m_List still holds them.
		/// </summary>
		BagImpl m_delayedRemove;

		IElementImplContext m_ElementImplContext;
		private IList List
		{
			get
			{
				// Each entry found in the pending multiset is dropped and its pending count
				// decremented, so a duplicate is removed only as often as requested. Survivors
				// shift left by the number dropped so far, and the tail is trimmed. For [a,b,c,d]
				// with b pending: b gives skip 1, c moves to index 1, d to index 2, and one tail
				// slot goes, leaving [a,c,d].
				if (m_delayedRemove != null)
				{
					int skip = 0;
					int MaxCount = m_List.Count;
					for ( int i = 0 ; i < MaxCount ; ++i )
					{
						object value = m_List[i];

						if (m_delayedRemove.Contains(value))
						{
							++skip;
							m_delayedRemove.Remove(value);
						}
						else
						{
							if (skip > 0)
								m_List[i-skip] = value;
						}
					}
					while (skip-- > 0)
						m_List.RemoveAt(m_List.Count-1);
					m_delayedRemove = null;
				}				
				return m_List;
			}
		}

		/// <summary>
		/// Reading original.List applies the original's pending removals first. A mutable copy gets
		/// its own ArrayList; an immutable one gets a plain array, whose size cannot change. The
		/// multiset is not copied and is rebuilt on demand.
		/// </summary>
		public ElementCollectionContentImpl(ElementCollectionContentImpl original, bool mutable, IElementImplContext elementImplContext)
		{
			m_NoDuplicates = original.m_NoDuplicates;
			m_ElementImplContext = elementImplContext;
			if (mutable)
				m_List = new ArrayList(original.List);
			else
			{
				object[] copy = new object[original.Count];
				original.List.CopyTo(copy,0);
				m_List = copy;
			}
		}

		/// <summary>
		/// Elements must conform to elementType by IsA, or ArgumentNonConformException is thrown.
		/// Other values are wrapped as primitive constants when the element type is a data type, or
		/// else replaced by their object instance when they provide one; values that are neither
		/// are not added. Going through Add applies the no-duplicates rule and cloning.
		/// </summary>
		public ElementCollectionContentImpl(bool NoDuplicates, IEnumerable collection, bool readOnly, UmlRt.IClassifier elementType, IElementImplContext elementImplContext)
		{
			if (collection == null)
				throw new System.ArgumentNullException("collection");
			m_NoDuplicates = NoDuplicates;
			m_ElementImplContext = elementImplContext;
			UmlRt.IDataType elementTypeAsDataType = elementType as UmlRt.IDataType;
			m_List = new ArrayList();
			foreach (object o in collection)
			{
				IElement element = o as IElement;
				if (element != null)
				{
					// Check or require valid input
					string elementTypeName = elementType != null ? elementType.Name : InterfacesStringRes.sNoElementType;
					if (!element.UmlType.IsA(elementType))
						throw new ArgumentNonConformException(element.UmlType.Name, elementTypeName);
					Add(element);
				}
				else
				{
					// Convert into IElement

					if (elementTypeAsDataType != null)
						Add(new PrimitiveConstantImpl(elementImplContext, elementTypeAsDataType, o));
					else
					{
						IObjectProvider objectProvider = o as IObjectProvider;
						if (objectProvider != null)
						{
							IObjectInstance objectImpl = objectProvider.AsIObject().ObjectInstance;
							if (!objectImpl.UmlType.IsA(elementType))
								throw new ArgumentTypeException(objectImpl.UmlType.ObjectType,elementType.ObjectType);
							Add(objectImpl);
						}
					}
				}
			}
		}

		/// <summary>
		/// XOR of the element hashes, so the result does not depend on order.
		/// </summary>
		public int GetIsEqualHashCode()
		{
			int hash = 0;
			int c = Count;
			while (c-- > 0)
			{
				hash ^= ((IElement)List[c]).GetIsEqualHashCode();
			}
			return hash;
		}

		/// <summary>
		/// Unordered comparison with bi. When duplicates are not allowed, equal totals plus every
		/// element of this list occurring exactly once in bi suffice; otherwise the full multiset
		/// comparison runs.
		/// </summary>
		private bool IsEqual(BagImpl bi)
		{
			if (bi == BagImpl)
				return true;

		    if (bi.Count != BagImpl.Count)
		        return false;

			if (m_NoDuplicates)
			{
				foreach (object o in List)
					if (bi.Occurrence(o) != 1)
						return false;
				return true;
			}
			else
			    return BagImpl.Equals(bi);
		}

		/// <summary>
		/// Ordered means the same count and pairwise IsEqual at each index; unordered compares
		/// multisets, building them if needed.
		/// </summary>
		public bool IsEqual(ElementCollectionContentImpl ec, bool ordered)
		{
			if (ec == null)
				throw new System.ArgumentNullException("ec");
			if (ordered)
			{
				if (Count != ec.Count)
					return false;
				int c = Count;
				while (c-- > 0)
				{
					if (!ec[c].IsEqual(this[c]))
						return false;
				}
				return true;
			}
			else
				return this.IsEqual(ec.BagImpl);
		}
		/// <summary>
		/// Counts are compared first for both orders. For an unordered comparison, a collection
		/// that exposes its content is compared through it, and any other collection is counted
		/// into a temporary multiset.
		/// </summary>
		public bool IsEqual(IElementCollection coll, bool ordered)
		{
			if (coll == null)
				throw new System.ArgumentNullException("coll");
			if (Count != coll.Count)
				return false;
			if (ordered)
			{
				int c = Count;
				while (c-- > 0)
				{
					if (!coll[c].IsEqual(this[c]))
						return false;
				}
				return true;
			}
			else
			{
				ICollectionContentImplProvider cp = coll as ICollectionContentImplProvider;
				if (cp != null)
					return IsEqual(cp.GetContent(),ordered);
				else
				{
					BagImpl bi = new BagImpl(coll.Count, ElementEqualHash.EqualityComparer);
					int c = coll.Count;
					while (c-- > 0)
						bi.Add(coll[c]);
					return IsEqual(bi);
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}
		public void CopyTo(Array array, int index)
		{
			List.CopyTo(array, index);
		}

		BagImpl BagImpl
		{
			get
			{
				// Built from the list after any pending removals are applied; rebuilt after
				// RemoveFromHash or Clear has dropped it.
				if (m_BagImpl == null)
				{
					m_BagImpl = new BagImpl(List.Count, ElementEqualHash.EqualityComparer);
					int c = Count;
					while (c-- > 0)
						m_BagImpl.Add(List[c]);
				}
				return m_BagImpl;
			}
		}

		/// <summary>
		/// Keeps the multiset in step with a removal, or discards it for small collections.
		/// </summary>
		void RemoveFromHash(object value)
		{
			if (Count <= RemoveHashCount)
				m_BagImpl = null;
			else if (m_BagImpl != null)
				m_BagImpl.Remove(value);
		}
		/// <summary>
		/// When duplicates are not allowed, an element already present is skipped without error.
		/// The list stores value.CloneValue(true) rather than value itself.
		/// </summary>
		public void Add(IElement value)
		{
			if (m_NoDuplicates)
				if (Contains(value))
					return;
			if (value == null)
				throw new System.ArgumentNullException("value");
			List.Add(value.CloneValue(true));
			if (m_BagImpl != null)
				m_BagImpl.Add(value);
		}
		public void Clear()
		{
			List.Clear();
			m_BagImpl = null;
		}
		/// <summary>
		/// Below 12 elements this is a linear IsEqual scan; from 12 up the multiset is built if
		/// missing and then queried.
		/// </summary>
		public bool Contains(IElement value)
		{
			if (Count >= CreateHashCount)
				return BagImpl.Contains(value);

			return IndexOf(value) != -1;
		}

		public void Move(int fromPos, int toPos)
		{
			object o = List[fromPos];
			List.RemoveAt(fromPos);
			// The element ends up at index toPos, so Move(0, 1) swaps the first two.
			List.Insert(toPos,o);
		}
	    
		public int IndexOf(IElement value)
		{
			int MaxCount = Count;
			for ( int i = 0 ; i < MaxCount ; ++i )
			{
				if (this[i].IsEqual(value))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// When duplicates are not allowed, an existing equal element is moved rather than
		/// duplicated: it is removed first, and index shifts down if it stood before index. For
		/// [a,b,c], Insert(2, a) finds a at 0, uses index 1, removes a to get [b,c], then inserts
		/// to give [b,a,c].
		/// </summary>
		public void Insert(int index, IElement value)
		{
			if (value == null)
				throw new System.ArgumentNullException("value");
			value = value.CloneValue(true);
			if (m_NoDuplicates)
			{
				if (Contains(value))
				{
					if (IndexOf(value) < index)
						index--;
					Remove(value);
				}
			}
			List.Insert(index,value);
			if (m_BagImpl != null)
				m_BagImpl.Add(value);
		}
		/// <summary>
		/// From 12 elements up, the removal is only recorded in m_delayedRemove and takes effect on
		/// the next list access, though Count already excludes it. Smaller collections remove the
		/// first equal element at once. Absent values are ignored.
		/// </summary>
		public void Remove(IElement value)
		{
			if (Count >= CreateHashCount)
			{
				if (BagImpl.Contains(value))
				{
					if (m_delayedRemove == null)
						m_delayedRemove = new BagImpl(ElementEqualHash.EqualityComparer);
					RemoveFromHash(value);
					m_delayedRemove.Add(value);
				}
			}
			else
			{
				int i = IndexOf(value);
				if (i != -1)
				{
					RemoveFromHash(value);
					List.RemoveAt(i);
				}
			}
		}
		public void RemoveAt(int index)
		{
			RemoveFromHash(List[index]);
			List.RemoveAt(index);
		}

		public IElement this[int index]
		{
			get
			{
				return (IElement)List[index];
			}
			// The old element leaves the multiset and the new one enters it; unlike Add and
			// Insert, the value is stored without cloning.
			set
			{
				RemoveFromHash(List[index]);
				List[index] = value;
				if (m_BagImpl != null)
					m_BagImpl.Add(value);
			}
		}
		public int Count 
		{
			get
			{
				// With removals pending, the count is derived without compacting the list: stored
				// entries minus pending ones.
				if (m_delayedRemove == null)
					return List.Count;
				else
					return m_List.Count - m_delayedRemove.Count;
			}
		}
	}
}
