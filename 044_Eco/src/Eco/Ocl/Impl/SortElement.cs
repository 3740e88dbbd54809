/*
 * Wraps one key value so it can carry a sort direction while still serving as an element. Each
 * element member forwards to the wrapped value, so reads, writes, equality, subscriptions and
 * change events all act on the key itself; Direction is the only state added.
 */
using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Ocl.Support;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A sort key of an order iterator: the key value with the direction it sorts in. All element
	/// members are those of the key value.
	/// </summary>
	public class SortElement : IElement
	{
		private readonly IElement m_Element;

		public SortElement(IElement element, OclSortDirection direction)
		{
			// Rejecting null here keeps every forwarded call from failing later on a missing key.
			if (element == null)
				throw new ArgumentNullException("element");
			m_Element = element;
			Direction = direction;
		}

		/// <summary>
		/// The direction is fixed when the key is made.
		/// </summary>
		public OclSortDirection Direction { get; private set; }

		public object AsObject
		{
			get { return m_Element.AsObject; }
			set { m_Element.AsObject = value; }
		}

		public IClassifier UmlType
		{
			get { return m_Element.UmlType; }
		}

		public ContentType ContentType
		{
			get { return m_Element.ContentType; }
		}

		public bool Mutable
		{
			get { return m_Element.Mutable; }
		}

		public bool ReadOnly
		{
			get { return m_Element.ReadOnly; }
		}

		public IEcoServiceProvider ServiceProvider
		{
			get { return m_Element.ServiceProvider; }
		}

		public T GetValue<T>()
		{
			return m_Element.GetValue<T>();
		}

		public void SetValue<T>(T value)
		{
			m_Element.SetValue<T>(value);
		}

		public IList<T> GetAsIList<T>()
		{
			return m_Element.GetAsIList<T>();
		}

		public IElementCollection GetAsCollection()
		{
			return m_Element.GetAsCollection();
		}

		/// <summary>
		/// The copy comes from the wrapped value, so it is not a SortElement and has no direction.
		/// </summary>
		public IElement CloneValue(bool readOnly)
		{
			return m_Element.CloneValue(readOnly);
		}

		/// <summary>
		/// Equality and its hash code ignore Direction.
		/// </summary>
		public bool IsEqual(IElement element)
		{
			return m_Element.IsEqual(element);
		}

		public int GetIsEqualHashCode()
		{
			return m_Element.GetIsEqualHashCode();
		}

		public void Assign(IElement element)
		{
			m_Element.Assign(element);
		}

		public void SubscribeToValue(ISubscriber subscriber)
		{
			m_Element.SubscribeToValue(subscriber);
		}

		/// <summary>
		/// Handlers are attached to the wrapped value itself.
		/// </summary>
		public event EventHandler ValueChanged
		{
			add { m_Element.ValueChanged += value; }
			remove { m_Element.ValueChanged -= value; }
		}
	}
}
