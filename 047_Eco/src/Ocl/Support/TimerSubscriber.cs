/*
 * Delivers one-shot notifications to subscribers after a requested delay, using a single WinForms
 * timer. Subscribe records an absolute trigger time. On each firing the list is sorted, and every
 * entry due within a 200 ms margin is delivered to its subscriber if still active and removed. The
 * timer is then re-armed for the earliest remaining entry, and nextSubscription holds the entry
 * the timer is armed for.
 */
using System;
using System.Collections.Generic;
using Eco.Subscription;

namespace Eco.Ocl.Support
{
	public class TimerSubscriber
	{
		static private TimerSubscriber instance = new TimerSubscriber();

		static public TimerSubscriber GetInstance()
		{
			return instance;
		}
		
		/// <summary>
		/// Entries due within this margin of now are delivered together instead of arming the timer
		/// for a few milliseconds.
		/// </summary>
		private const int triggerMargin = 200; /* in milliseconds */
		
		private readonly System.Collections.Generic.List<SubscriberRec> subscriberList = new List<SubscriberRec>();

		private SubscriberRec nextSubscription = null;

		private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

		public TimerSubscriber()
		{
			timer.Tick += new System.EventHandler(this.OnTimer);
		}

		private void OnTimer(object source, System.EventArgs e)
		{
			timer.Enabled = false;
			this.TriggerExpiredSubscriptions(System.DateTime.Now.AddMilliseconds(triggerMargin));
		}

        private void TriggerExpiredSubscriptions(System.DateTime triggerTime)
        {
            subscriberList.Sort();
            // Example: with entries due at now+100 ms and now+5 s, the first is delivered and the
            // second rearms the timer for about 5 s.
            while (subscriberList.Count > 0 && subscriberList[0].triggerTime < triggerTime)
            {
                ISubscriber subscriber = subscriberList[0].subscriber;
                // Inactive subscribers are removed without being notified.
                if (subscriber.IsActive())
                {
                    subscriber.Receive(this, new System.EventArgs());
                }
                subscriberList.RemoveAt(0);
            }
            // Cleared so AdjustTimer accepts the earliest remaining entry and arms the timer for
            // it.
            nextSubscription = null;
            if (subscriberList.Count > 0)
                this.AdjustTimer(subscriberList[0]);
        }

		private class SubscriberRec: System.IComparable
		{
			public ISubscriber subscriber;
			public System.DateTime triggerTime;

			public SubscriberRec(ISubscriber subscriber, System.DateTime triggerTime)
			{
				this.subscriber = subscriber;
				this.triggerTime = triggerTime;
			}
			
			/// <summary>
			/// Orders by trigger time only, so Sort puts the earliest due entry first.
			/// </summary>
			int System.IComparable.CompareTo(object obj)
			{
				return System.DateTime.Compare(this.triggerTime, (obj as SubscriberRec).triggerTime);
			}
		}

		private void AddSubscription(SubscriberRec rec)
		{
			this.subscriberList.Add(rec);
		}

		private void AdjustTimer(SubscriberRec rec)
		{
			// Reprograms only when nothing is armed or the new entry is due earlier.
			if ( this.nextSubscription == null || this.nextSubscription.triggerTime > rec.triggerTime )
			{
				this.timer.Enabled = false;

				this.nextSubscription = rec;
				System.DateTime now = System.DateTime.Now;
				System.DateTime triggerTime = now.AddMilliseconds(triggerMargin);

				// Entries already within the margin fire synchronously, inside Subscribe.
				if ( rec.triggerTime < triggerTime ) /* trigger immediately */
					this.TriggerExpiredSubscriptions(triggerTime);
				else
				{
                    this.timer.Interval = System.Convert.ToInt32(rec.triggerTime.Subtract(now).TotalMilliseconds);
					this.timer.Enabled = true;
				}
			}
		}
	
		/// <summary>
		/// Each call adds its own entry, so subscribing twice notifies twice.
		/// </summary>
		public void Subscribe(ISubscriber subscriber, System.TimeSpan interval)
		{
			SubscriberRec rec = new SubscriberRec(subscriber, System.DateTime.Now + interval);
			this.AddSubscription(rec);
			this.AdjustTimer(rec);
		}
	}
}
