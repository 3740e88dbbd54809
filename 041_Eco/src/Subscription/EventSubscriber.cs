using System;

namespace Eco.Subscription
{
	/// <summary>
	/// Turns received events into a .NET event: subscribe AsISubscriber to publishers and handle
	/// Receive. CancelAllSubscriptions drops every subscription made so far at once, because the
	/// adapter handed out is deactivated and the next AsISubscriber gives a new one.
	/// </summary>
	public sealed class EventSubscriber
	{
		private Adapter m_Adapter;

		/// <summary>Raised for every event a publisher sends to AsISubscriber.</summary>
		public event EventHandler Receive;

		/// <summary>
		/// The subscriber to hand to publishers. It holds this object by a weak reference, so
		/// subscriptions do not keep it alive.
		/// </summary>
		public ISubscriber AsISubscriber
		{
			get
			{
				Adapter adapter = m_Adapter;
				if (adapter == null)
				{
					adapter = new Adapter(this);
					m_Adapter = adapter;
				}
				return adapter;
			}
		}

		/// <summary>
		/// Publishers that were given AsISubscriber stop sending to it and drop it.
		/// </summary>
		public void CancelAllSubscriptions()
		{
			Adapter adapter = m_Adapter;
			m_Adapter = null;
			if (adapter != null)
				adapter.Deactivate();
		}

		/// <summary>
		/// Cancels all subscriptions and removes the Receive handlers.
		/// </summary>
		public void CleanForFree()
		{
			CancelAllSubscriptions();
			Receive = null;
		}

		/// <summary>
		/// Nothing is cached here; kept for the IExecutionAndDebug walk of the owners.
		/// </summary>
		public void PruneResources(bool LowMemoryCondition)
		{
		}

		/// <summary>
		/// How many publishers the subscriber is subscribed to (0 when it has none).
		/// </summary>
		public Eco.Services.EcoRuntimeInformation GetRuntimeInformation(Eco.Services.IExecutionAndDebug owner, Eco.Services.DebugSettingsStack settings, int depth)
		{
			Adapter adapter = m_Adapter;
			if (adapter != null)
				return adapter.GetRuntimeInformation(owner, settings, depth);
			return new SubscriberRuntimeInformation();
		}

		private void DoReceive(object sender, EventArgs e)
		{
			EventHandler handler = Receive;
			if (handler != null)
				handler(sender, e);
		}

		private sealed class Adapter : SubscriberAdapterBase
		{
			public Adapter(EventSubscriber owner)
				: base(owner)
			{
			}

			protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
			{
				((EventSubscriber)actualSubscriber).DoReceive(sender, e);
			}
		}
	}
}
