using System;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Handles
{
	/// <summary>
	/// A handle on the current element of its root handle's list (a grid's current row). The
	/// element has the type of the root's elements; a subclass finds the position from the
	/// control the list is bound to. While AutoQueue is true, a change of the element queues a
	/// new derivation on the display queue, so that the cursor follows the list without a reader.
	/// </summary>
	public abstract class AbstractCursorHandle : RootedHandle
	{
		private bool m_Queued;

		protected AbstractCursorHandle()
			: base()
		{
			SubscribeToElement(new ElementChangedQueuer(this));
		}

		/// <summary>True (the default) to derive the element again at the next display after a change.</summary>
		protected virtual bool AutoQueue
		{
			get { return true; }
		}

		/// <summary>The index of the current element in the root handle's list; -1 for none.</summary>
		public abstract int Position { get; set; }

		protected override IClassifier GetStaticUmlType()
		{
			IClassifier rootType = EffectiveRootStaticContext.StaticUmlType;
			if (rootType is ICollectionType)
				return (rootType as ICollectionType).ElementType;
			return rootType;
		}

		private void QueueDerivation()
		{
			if (!AutoQueue || m_Queued)
				return;
			m_Queued = true;
			new DisplayQueueThis(delegate { EnsureInternalElement(); m_Queued = false; }, this);
		}

		private sealed class ElementChangedQueuer : SubscriberAdapterBase
		{
			public ElementChangedQueuer(object subscriber)
				: base(subscriber)
			{}

			protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
			{
				(actualSubscriber as AbstractCursorHandle).QueueDerivation();
			}
		}
	}
}
