using System;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.Support.Deriver;

namespace Eco.Handles
{
	/// <summary>
	/// One cell of a rendered tuple: the value of a column's expression on the row element. The
	/// value is derived when first read and subscribed to, so a change of anything it depends on
	/// marks it out of date and tells the tuple and its owner.
	/// </summary>
	public sealed class RenderedTupleProperty
	{
		private readonly RenderedTuple m_Tuple;
		private readonly RenderedTuplePropertyDescriptor m_Descriptor;
		private readonly CellDeriver m_Deriver;
		private IElement m_Value;
		private RenderedList m_NestedList;
		private Publisher m_ValuePublisher;

		internal RenderedTupleProperty(RenderedTuple tuple, RenderedTuplePropertyDescriptor descriptor)
		{
			m_Tuple = tuple;
			m_Descriptor = descriptor;
			m_Deriver = new CellDeriver(this);
		}

		public RenderedTuple Tuple
		{
			get { return m_Tuple; }
		}

		public RenderedTuplePropertyDescriptor Descriptor
		{
			get { return m_Descriptor; }
		}

		/// <summary>The value as an element; null when the row or the value is null.</summary>
		public IElement Element
		{
			get
			{
				m_Deriver.EnsureCurrent();
				return m_Value;
			}
		}

		/// <summary>
		/// The value for display: a rendered list for a nested column, the external id for an
		/// external id column, NullElementRepresentation for a null element, else the plain value.
		/// </summary>
		public object GetValue()
		{
			if (m_Descriptor.IsNested)
			{
				if (m_NestedList == null)
					m_NestedList = new RenderedList(new NestedListContext(this));
				return m_NestedList;
			}
			IElement value = Element;
			if (value == null)
				return m_Descriptor.NullElementRepresentation;
			if (m_Descriptor.AsExternalId)
			{
				IObject obj = value as IObject;
				IExternalIdService externalIds = ServiceProvider == null ? null : ServiceProvider.GetEcoService<IExternalIdService>();
				if (obj == null || externalIds == null)
					return null;
				return externalIds.IdForObject(obj);
			}
			return value.AsObject;
		}

		/// <summary>
		/// Assigns the value to the element the column's expression gives.
		/// </summary>
		public void SetValue(object value)
		{
			if (m_Descriptor.IsReadOnly)
				throw new NotSupportedException();
			IElement target = Element;
			if (target == null)
				throw new InvalidOperationException(HandlesStringRes.sNotConnected);
			IElement elementValue = value as IElement;
			if (elementValue != null)
				target.Assign(elementValue);
			else if (value is IElementProvider)
				target.Assign(((IElementProvider)value).Element);
			else
				target.AsObject = value;
			m_Tuple.SignalPropertyChanged(m_Descriptor.Name);
		}

		private IEcoServiceProvider ServiceProvider
		{
			get { return m_Tuple.Owner.ServiceProvider; }
		}

		/// <summary>Stops the cell from reacting to changes.</summary>
		internal void Release()
		{
			m_Deriver.MarkSubscriptionOutOfDate();
			if (m_ValuePublisher != null)
				m_ValuePublisher.CleanForFree();
		}

		private void Derive(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
		{
			m_Value = null;
			IElement root = m_Tuple.Element;
			if (root == null || m_Descriptor.IsEventDerived || string.IsNullOrEmpty(m_Descriptor.Expression))
				return;
			if (!m_Tuple.Owner.OwnerEnabled)
				return;
			IOclService ocl = ServiceProvider == null ? null : ServiceProvider.GetEcoService<IOclService>();
			if (ocl == null)
				return;
			IStaticContext context = m_Descriptor.StaticContext;
			m_Value = ocl.EvaluateAndSubscribe(root, root.UmlType, context == null ? null : context.VariableList,
				m_Descriptor.Expression, valueChangeSubscriber, resubscribeSubscriber);
		}

		private void OutOfDate()
		{
			if (m_ValuePublisher != null)
				m_ValuePublisher.Send(this, EventArgs.Empty);
			m_Tuple.SignalPropertyChanged(m_Descriptor.Name);
			m_Tuple.Owner.PartOutOfDate();
			m_Descriptor.ItemInColumnUpdated(m_Tuple, this);
		}

		private sealed class CellDeriver : AbstractDeriver
		{
			private readonly RenderedTupleProperty m_Owner;

			public CellDeriver(RenderedTupleProperty owner)
			{
				m_Owner = owner;
			}

			public override IEcoServiceProvider ServiceProvider
			{
				get { return m_Owner.ServiceProvider; }
			}

			public override string GetDebugInfoOfDeriver
			{
				get { return "RenderedTupleProperty: " + m_Owner.m_Descriptor.Name; }
			}

			protected override void DoDeriveAndSubscribe(bool subscribe)
			{
				if (subscribe)
					m_Owner.Derive(ReevaluateSubscriber, ResubscribeSubscriber);
				else
					m_Owner.Derive(null, null);
			}

			protected override void DoNotifyOutOfDate()
			{
				m_Owner.OutOfDate();
			}
		}

		/// <summary>
		/// The context of the rendered list of a nested column: the cell's value is the list, and
		/// the columns are the nested descriptor.
		/// </summary>
		private sealed class NestedListContext : ITupleListRenderingContext
		{
			private readonly RenderedTupleProperty m_Cell;

			public NestedListContext(RenderedTupleProperty cell)
			{
				m_Cell = cell;
			}

			public IEcoServiceProvider ServiceProvider
			{
				get { return m_Cell.ServiceProvider; }
			}

			public RenderedTupleDescriptor TupleDescriptor
			{
				get { return m_Cell.m_Descriptor.NestedDescriptor; }
			}

			public void PartOutOfDate()
			{
				m_Cell.m_Tuple.Owner.PartOutOfDate();
			}

			public bool OwnerEnabled
			{
				get { return m_Cell.m_Tuple.Owner.OwnerEnabled; }
			}

			public bool AddDefaultProperties
			{
				get { return m_Cell.m_Descriptor.NestedAddDefaultProperties; }
			}

			public IElement Element
			{
				get { return m_Cell.Element; }
			}

			public void SubscribeToElement(ISubscriber subscriber)
			{
				if (m_Cell.m_ValuePublisher == null)
					m_Cell.m_ValuePublisher = new Publisher();
				m_Cell.m_ValuePublisher.AddSubscription(subscriber);
			}

			public object GetRenderedTupleForElement(IElement element)
			{
				return new RenderedTuple(element, new TupleContext(this));
			}
		}
	}
}
