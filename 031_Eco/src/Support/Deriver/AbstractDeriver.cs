/*
 * Caches a derived value under a five-state machine whose setter does the work. Entering
 * SubscriptionOutOfDate cancels subscriptions, moving from a state that is not out of date into
 * one that is calls DoNotifyOutOfDate, and entering either deriving state runs
 * DoDeriveAndSubscribe. Subclasses derive there and, when asked to subscribe, hand
 * ReevaluateSubscriber or ResubscribeSubscriber to what they depend on. Signals to the first mark
 * the value out of date; signals to the second also invalidate the subscriptions. EnsureCurrent
 * then rederives on demand.
 */
using System;
using Eco.Subscription;

namespace Eco.Support.Deriver
{
	public abstract class AbstractDeriver
	{
		private enum State { Current,ValueOutOfDate,SubscriptionOutOfDate,Deriving,DerivingAndSubscribing};
		private State m_DeriverState = State.SubscriptionOutOfDate;

		/// <summary>
		/// Only a current value becomes out of date; out-of-date and deriving states are left as
		/// they are.
		/// </summary>
		private void Reevaluate()
		{
			if (DeriverState == State.Current)
				DeriverState = State.ValueOutOfDate;

		}
		private void Resubscribe()
		{
			// Escalates a current or value-out-of-date deriver; states already invalidating
			// subscriptions or deriving are left alone.
			switch(DeriverState)
			{
				case State.Current:
				case State.ValueOutOfDate:
					DeriverState = State.SubscriptionOutOfDate;
					break;
			}
		}

		private static bool OutOfDate(State s)
		{
			return s == State.ValueOutOfDate || s == State.SubscriptionOutOfDate;
		}
		private State DeriverState
		{
			get
			{
				return m_DeriverState;
			}
			set
			{
				if (value != DeriverState)
				{
					State oldState = m_DeriverState;
					m_DeriverState = value;

					if (DeriverState == State.SubscriptionOutOfDate)
						CancelAllSubscriptions();
					if (!OutOfDate(oldState) && OutOfDate(value))
						DoNotifyOutOfDate();

					switch (DeriverState)
					{
						case State.DerivingAndSubscribing:
							// Derivation runs synchronously inside this setter, so
							// DoDeriveAndSubscribe has finished by the time the assignment
							// returns.
							DoDeriveAndSubscribe(true);
							break;
						case State.Deriving:
							DoDeriveAndSubscribe(false);
							break;
					}
				}
			}
		}

		protected virtual void DoNotifyOutOfDate()
		{
		}

		/// <summary>
		/// True when a thread holding a lock for this deriver may hand the lock over to the display
		/// queue instead of blocking.
		/// </summary>
		public virtual bool CanYieldLock
		{
			get { return false; }
		}

		/// <summary>
		/// Describes the deriver in diagnostics.
		/// </summary>
		public virtual string GetDebugInfoOfDeriver
		{
			get { return GetType().Name; }
		}

		/// <summary>
		/// The services of the object space the derivation runs in; null when the deriver does not
		/// know one.
		/// </summary>
		public virtual Eco.ObjectRepresentation.IEcoServiceProvider ServiceProvider
		{
			get { return null; }
		}

		protected void CancelAllSubscriptions()
		{
			if (m_ResubscribeAdapter != null)
			{
				m_ResubscribeAdapter.Deactivate();
				m_ResubscribeAdapter = null;
			}

		}
		abstract protected void DoDeriveAndSubscribe(bool subscribe);

		/// <summary>
		/// Forwards signals to the deriver's Resubscribe, while its wrapped ReevaluateAdapterClass
		/// forwards signals to Reevaluate. Receive reports false when the wrapped adapter no longer
		/// yields its deriver.
		/// </summary>
		sealed class ResubscribeAdapterClass: ISubscriber
		{
			public ResubscribeAdapterClass(object subscriber)
			{
				m_ReevaluateAdapter = new ReevaluateAdapterClass(subscriber);
			}
			public bool Receive(object sender, EventArgs e)
			{
				object subscriber = m_ReevaluateAdapter.ActualSubscriber;
				if (subscriber != null)
					(subscriber as AbstractDeriver).Resubscribe();
				return subscriber != null;
			}
			public void Deactivate()
			{
				m_ReevaluateAdapter.Deactivate();
			}
			public bool IsAlive()
			{
				return m_ReevaluateAdapter.IsAlive();
			}
			public bool IsActive()
			{
				return IsAlive();
			}
			/// <summary>
			/// The negated key of the wrapped adapter: adapter keys are positive and unique, so this
			/// one is unique too and stays fixed for the adapter's lifetime.
			/// </summary>
			public int HashKey
			{
				get
				{
					return -m_ReevaluateAdapter.HashKey;
				}
			}
			public ISubscriber ResubscribeSubscriber
			{
				get
				{
					return this;
				}
			}
			public ISubscriber ReevaluateSubscriber
			{
				get
				{
					return m_ReevaluateAdapter;
				}
			}
			ReevaluateAdapterClass m_ReevaluateAdapter;
		}

		sealed class ReevaluateAdapterClass: SubscriberAdapterBase
		{
			public ReevaluateAdapterClass(object subscriber):
				base(subscriber){}
			protected override void DoReceive(Object sender, EventArgs e, object actualSubscriber)
			{
				if (actualSubscriber == null)
					throw new System.ArgumentNullException("actualSubscriber");
				(actualSubscriber as AbstractDeriver).Reevaluate();
		
			}
		}

		private ResubscribeAdapterClass m_ResubscribeAdapter;
		private ResubscribeAdapterClass Adapter
		{
			get
			{
				// Created on first request; CancelAllSubscriptions deactivates and drops it, so
				// the next request creates a fresh adapter.
				if (m_ResubscribeAdapter == null)
					m_ResubscribeAdapter = new ResubscribeAdapterClass(this);
				return m_ResubscribeAdapter;
			}
		}

		protected ISubscriber ReevaluateSubscriber
		{
			get
			{
				return Adapter.ReevaluateSubscriber;
			}
		}

		protected ISubscriber ResubscribeSubscriber
		{
			get
			{
				return Adapter.ResubscribeSubscriber;
			}
		}

		public void MarkSubscriptionOutOfDate()
		{
			DeriverState = State.SubscriptionOutOfDate;
		}

		public void MarkOutOfDate()
		{
			if (DeriverState == State.Current)
				DeriverState = State.ValueOutOfDate;
		}

		/// <summary>
		/// Does nothing while deriving, since neither deriving state counts as out of date, so a
		/// nested call from inside a derivation returns at once.
		/// </summary>
		public void EnsureCurrent()
		{
			if (OutOfDate(DeriverState))
				Derive();
		}
		 
		private void Derive()
		{
			// Leaving SubscriptionOutOfDate derives with subscribing, and leaving ValueOutOfDate
			// derives without. If the state is no longer a deriving one after the derivation
			// returns, for instance because MarkSubscriptionOutOfDate was called meanwhile, the
			// loop cancels subscriptions and derives again with subscribing.
			do
			{
				if (DeriverState == State.SubscriptionOutOfDate)
					DeriverState = State.DerivingAndSubscribing;
				else
					DeriverState = State.Deriving;

				if (!IsDeriving)
				{
					// Cancelled explicitly because the state may already be SubscriptionOutOfDate,
					// in which case the assignment below changes nothing and would not cancel.
					CancelAllSubscriptions();
					DeriverState = State.SubscriptionOutOfDate;
				}
			}
			while (!IsDeriving);
			DeriverState = State.Current;
		}

		public bool IsDeriving
		{
			get
			{
				return
					DeriverState == State.Deriving ||
					DeriverState == State.DerivingAndSubscribing;
			}
		}
	}
}
