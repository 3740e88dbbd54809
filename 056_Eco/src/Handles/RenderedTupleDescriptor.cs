using System.Collections;
using System.ComponentModel;
using Eco.Services;

namespace Eco.Handles
{
	/// <summary>
	/// The columns of a rendered tuple, as property descriptors for data binding. SetupProperties
	/// builds them from explicit columns and, if asked, from the members of the item type.
	/// </summary>
	public sealed class RenderedTupleDescriptor : PropertyDescriptorCollection
	{
		private readonly IStaticContext m_StaticContext;
		private NullRowMode m_NullRowMode = NullRowMode.None;
		private bool m_SupportSorting;
		private bool m_AllowNew;
		private FilterMode m_FilterMode = FilterMode.None;

		/// <param name="staticContext">The context of one item (row) of the rendered list.</param>
		public RenderedTupleDescriptor(IStaticContext staticContext)
			: base(new PropertyDescriptor[0])
		{
			m_StaticContext = staticContext;
		}

		/// <summary>Raised after the descriptors have been rebuilt.</summary>
		public event SignalListChangedHandler DescriptorsChanged;
		// the events of event-derived columns (008's EcoDataSource hands its handlers on to them)
		public event DeriveEventHandler DeriveValue;
		public event ReverseDeriveEventHandler ReverseDeriveValue;

		public IStaticContext StaticContext
		{
			get { return m_StaticContext; }
		}

		public NullRowMode NullRowMode
		{
			get { return m_NullRowMode; }
		}

		public bool SupportSorting
		{
			get { return m_SupportSorting; }
		}

		public bool AllowNew
		{
			get { return m_AllowNew; }
		}

		public FilterMode FilterMode
		{
			get { return m_FilterMode; }
		}

		/// <summary>
		/// Rebuilds the descriptors: first the explicit columns (IColumn), then, when
		/// addDefaultProperties is set, one per member of the item type that has no column of the
		/// same name, then the external id and the self column when asked for.
		/// </summary>
		public void SetupProperties(IEnumerable columns, bool addDefaultProperties, bool addDefaultPropertiesSkipDelayedFetch,
			bool addDefaultNestings, bool addExternalId, bool addSelfColumn, MemberVisibility memberVisibility,
			DescriptorFactory factory, bool designMode, NullRowMode nullRowMode, bool supportSorting, bool allowNew,
			FilterMode filterMode, bool addDefaultPropertiesSkipDerived)
		{
			m_NullRowMode = nullRowMode;
			m_SupportSorting = supportSorting;
			m_AllowNew = allowNew;
			m_FilterMode = filterMode;
			Clear();
			if (columns != null)
			{
				foreach (object column in columns)
				{
					IColumn c = column as IColumn;
					if (c != null)
						Add(factory.CreateColumnDescriptor(c, m_StaticContext));
				}
			}
			if (addDefaultProperties)
			{
				foreach (RenderedTuplePropertyDescriptor d in factory.CreateMemberDescriptors(m_StaticContext, addDefaultPropertiesSkipDelayedFetch, addDefaultPropertiesSkipDerived))
					if (Find(d.Name, false) == null)
						Add(d);
			}
			if (addExternalId && Find(DescriptorFactory.ExternalIdColumnName, false) == null)
				Add(factory.CreateExternalIdDescriptor(m_StaticContext));
			if (addSelfColumn && Find(DescriptorFactory.SelfColumnName, false) == null)
				Add(factory.CreateSelfDescriptor(m_StaticContext));
			SignalListChangedHandler handler = DescriptorsChanged;
			if (handler != null)
				handler(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, -1));
		}
	}
}
