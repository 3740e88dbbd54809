using System;
using System.Threading;
using Eco.Services;

namespace Eco.Subscription
{
	/// <summary>
	/// Base of subscribers that forward events to another object, the actual subscriber. The
	/// actual subscriber is held by a weak reference, so being subscribed somewhere never keeps
	/// it alive: once it is collected, or once the adapter is deactivated, the adapter stops
	/// forwarding and reports itself inactive, and publishers drop it.
	/// Derived classes implement DoReceive, which gets the actual subscriber with each event.
	/// </summary>
	public abstract class SubscriberAdapterBase : ISubscriber
	{
		private static int s_NextHashKey = 0;

		private readonly int m_HashKey;
		private WeakReference m_ActualSubscriber;
		private int m_SubscribingToPublishersCount = 0;

		/// <param name="subscriber">The object events are forwarded to.</param>
		protected SubscriberAdapterBase(object subscriber)
		{
			if (subscriber == null)
				throw new ArgumentNullException("subscriber");
			m_ActualSubscriber = new WeakReference(subscriber);
			// Publishers key their subscribers by HashKey, so every adapter gets a number of its
			// own for its whole lifetime.
			m_HashKey = Interlocked.Increment(ref s_NextHashKey);
		}

		/// <summary>
		/// Handles an event for the actual subscriber, which is never null when called from
		/// Receive.
		/// </summary>
		protected abstract void DoReceive(object sender, EventArgs e, object actualSubscriber);

		/// <summary>
		/// The object events are forwarded to; null once it has been collected or the adapter has
		/// been deactivated.
		/// </summary>
		public object ActualSubscriber
		{
			get
			{
				WeakReference reference = m_ActualSubscriber;
				return reference == null ? null : reference.Target;
			}
		}

		/// <summary>
		/// Forwards the event to the actual subscriber. Returns false, without forwarding, when
		/// there is no actual subscriber any more, which tells the publisher to drop this
		/// subscription.
		/// </summary>
		public bool Receive(object sender, EventArgs e)
		{
			object actualSubscriber = ActualSubscriber;
			if (actualSubscriber == null)
				return false;
			DoReceive(sender, e, actualSubscriber);
			return true;
		}

		/// <summary>
		/// Stops forwarding for good: the reference to the actual subscriber is dropped, and
		/// publishers remove the adapter the next time they clean up.
		/// </summary>
		public void Deactivate()
		{
			m_ActualSubscriber = null;
		}

		/// <summary>
		/// True while the actual subscriber exists and the adapter has not been deactivated.
		/// </summary>
		public bool IsAlive()
		{
			return ActualSubscriber != null;
		}

		public bool IsActive()
		{
			return IsAlive();
		}

		public int HashKey
		{
			get { return m_HashKey; }
		}

		/// <summary>
		/// Called by a publisher when it adds this adapter as a subscriber.
		/// </summary>
		public void SubscribingToPublisher(Publisher publisher)
		{
			Interlocked.Increment(ref m_SubscribingToPublishersCount);
		}

		/// <summary>
		/// Called by a publisher when it removes this adapter as a subscriber.
		/// </summary>
		public void UnsubscribingFromPublisher(Publisher publisher)
		{
			Interlocked.Decrement(ref m_SubscribingToPublishersCount);
		}

		/// <summary>
		/// Returns a <see cref="SubscriberRuntimeInformation"/> with the number of publishers this
		/// adapter is subscribed to. !!! internal use only.
		/// </summary>
		public virtual EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth)
		{
			SubscriberRuntimeInformation result = new SubscriberRuntimeInformation();
			result.SubscribingToPublishersCount = m_SubscribingToPublishersCount;
			return result;
		}
	}
}
