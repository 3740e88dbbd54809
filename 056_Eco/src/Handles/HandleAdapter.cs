/*
 * Adapts an element handle to list rendering through a RenderedList, a RenderedTupleDescriptor
 * built on the handle's item-level static context, and a lazy refresh. SetupProperties and
 * PartOutOfDate both call Enqueue, which schedules LazyUpdateOfTupleValue at most once until the
 * m_InQueue flag is cleared. That update calls EnsureCurrent, which brings the lists current while
 * holding the list's SyncRoot.
 */
using System.Collections;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using System.Threading;

namespace Eco.Handles
{
	public sealed class HandleAdapter : ITupleListRenderingContext, ISubscribableElementProvider
	{
		private readonly IElementHandle m_Handle;
		private readonly RenderedList m_RenderedList;
		/// <summary>
		/// True while a scheduled refresh is pending; cleared by EnsureCurrent and by
		/// LazyUpdateOfTupleValue.
		/// </summary>
		private bool m_InQueue = false;
		private readonly RenderedTupleDescriptor m_TupleDescriptor;

		public HandleAdapter(IElementHandle handle)
		{
			m_Handle = handle;
			m_RenderedList = new RenderedList(this);
			m_TupleDescriptor = new RenderedTupleDescriptor(new ItemStaticContext(handle));
			// Reads the property, so this line must follow the assignment of m_TupleDescriptor;
			// from then on, descriptor changes signal the rendered list.
			TupleDescriptor.DescriptorsChanged += m_RenderedList.SignalListChanged;
		}

		public override string ToString()
		{
			return base.ToString() + " for " + m_Handle.ToString() + (m_Handle is ElementHandle ? " Refname:" + (m_Handle as ElementHandle).RefName : "");
		}

		public void SetupProperties(System.Collections.IEnumerable columns, bool addDefaultProperties, bool AddDefaultPropertiesSkipDelayedFetch, bool addDefaultNestings, bool addExternalId, bool addSelfColumn, MemberVisibility memberVisibility, 
			INestingProvider nestings, bool designMode, NullRowMode nullRowMode, bool supportSorting, bool allowNew, FilterMode filterMode, bool addDefaultPropertiesSkipDerived = false)
		{
			m_TupleDescriptor.SetupProperties(columns, addDefaultProperties, AddDefaultPropertiesSkipDelayedFetch, addDefaultNestings, addExternalId, addSelfColumn, memberVisibility, 
				new DescriptorFactory(m_Handle, nestings, addDefaultNestings, memberVisibility, designMode, supportSorting, filterMode), designMode, 
				nullRowMode, supportSorting, allowNew, filterMode, addDefaultPropertiesSkipDerived);
			// The list learns about the new descriptor first; its values are brought current later
			// by the queued refresh.
			m_RenderedList.TupleDescriptorChanged();
			Enqueue();
		}

		public IList List
		{
			get {return m_RenderedList;}
		}

		private void Enqueue()
		{
			if (m_InQueue) return;
			new DisplayQueueThis(() => LazyUpdateOfTupleValue());
			m_InQueue = true;
		}

		public object GetRenderedTupleForElement(IElement element)
		{
			// Each call creates a fresh TupleContext whose PartOutOfDate does nothing, so such
			// tuples never schedule a refresh of this adapter.
			return new RenderedTuple(element, new TupleContext(this));
		}

		public void EnsureCurrent()
		{
			// A failed TryEnter combined with a lock that cannot yield waits for the lock
			// before the try block.
			if (!Monitor.TryEnter(m_RenderedList.SyncRoot))
			{
				if (m_RenderedList.CanYieldLock)
				{	//Someone else seems to have the lock, but they'll yield it for us if we delegate to display queue
					new DisplayQueueThis(() => LazyUpdateOfTupleValue());
					return;
				}
				Monitor.Enter(m_RenderedList.SyncRoot);
			}
			try
			{
				m_RenderedList.MakeListsCurrent();
				m_InQueue = false;
			}
			finally
			{
				Monitor.Exit(m_RenderedList.SyncRoot);
			}
		}

		private void LazyUpdateOfTupleValue()
		{
			try
			{
				EnsureCurrent();
			}
			finally
			{
				// Also after an error, so that the next change queues a refresh again.
				m_InQueue = false;
			}
		}

		IEcoServiceProvider IRenderingContext.ServiceProvider
		{
			// The handle itself serves as the service provider.
			get {return m_Handle;}
		}

		public RenderedTupleDescriptor TupleDescriptor
		{
			get {return m_TupleDescriptor;}
		}

		void ITupleRenderingContext.PartOutOfDate()
		{
			// A stale part of the rendered list only schedules a refresh; repeated calls before
			// that refresh runs add nothing.
			Enqueue();
		}

		bool ITupleRenderingContext.OwnerEnabled
		{
			get {return m_Handle.EffectiveEnabled;}
		}

		bool ITupleRenderingContext.AddDefaultProperties
		{
			get {return m_Handle.AddDefaultProperties;}
		}

		IElement IElementProvider.Element
		{
			get {return m_Handle.Element;}
		}

		void ISubscribableElementProvider.SubscribeToElement(ISubscriber subscriber)
		{
			m_Handle.SubscribeToElement(subscriber);
		}
	}
}
