using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Collections.Pooled;
  
using Eco.Services;

namespace Eco.Subscription
{
	/// <summary>
	/// Publishes events to subscribers
	/// </summary>
	public sealed class Publisher:IExecutionAndDebug
    {
		/// <summary>
		/// One queued Send call, kept while events are being delayed so the same publisher can
		/// replay it later with the original sender and arguments.
		/// </summary>
		struct DelayRec
		{
			public Publisher pub;
			public object sender;
			public EventArgs args;
		}
		/// <summary>
		/// Per thread: delaying events on one thread never queues sends made on another thread. The
		/// initializer below runs only on the first thread, but other threads still start at the
		/// default of zero.
		/// </summary>
		[ThreadStatic]
		private static List<DelayRec> m_delayList;
		[ThreadStatic]
		private static int m_delayCounter=0;
		/// <summary>
		/// Called when last subscriber is removed from this publisher and there are no event listeners
		/// </summary>
		private Action _noSubscribersNotification = null;

		/// <summary>
		/// Only a weak reference to the subscriber is held here, so when the subscriber unsubscribes to all publishers its memory will be released by GC.
		/// </summary>
      private PooledDictionary<int, SubscriberReference> _subscriberDictionary;

		/// <summary>
		/// Holds a subscriber weakly, so being subscribed never keeps the subscriber alive. Once it
		/// is collected, Subscriber returns null.
		/// </summary>
		private class SubscriberReference
		{
			WeakReference subscriberWeakReference;

			public SubscriberReference(ISubscriber subscriber)
			{
				subscriberWeakReference = new WeakReference(subscriber);
			}

			public ISubscriber Subscriber
			{
				get { return subscriberWeakReference.Target as ISubscriber; }
			}

			/// <summary>
			/// A subscriber is alive if it is held by a weak reference
			/// </summary>
			public bool IsAlive
			{
				get { return subscriberWeakReference.IsAlive; }
			}

			/// <summary>
			/// A subscriber is active if it is alive and its activity method says so
			/// </summary>
			public bool IsActive
			{
				// Checks IsAlive before calling IsActive. The target can still be collected
				// between the two reads, so IsActive gives no guarantee that Subscriber is
				// non-null afterwards.
				get { return IsAlive && Subscriber.IsActive(); }
			}

			/// <summary>
			/// Drops the weak reference so this record no longer points at the subscriber. After
			/// this call IsAlive and Subscriber must not be used.
			/// </summary>
			public void CleanForFree()
			{
				if (subscriberWeakReference != null && subscriberWeakReference.IsAlive)
					subscriberWeakReference.Target = null;
				subscriberWeakReference = null;
			}
		}

		int AddSubscriptionCalls = 0;
		int AddSubscriptionCallsForExistingSubscriber = 0;
		int RemoveSubscriptionCalls = 0;

		/// <summary>
		/// Constructs a publisher without a notification method for no remaining subscribers
		/// </summary>
		public Publisher()
		{}

		/// <summary>
		/// Constructs a publisher with a notification method for no remaining subscribers
		/// </summary>
		/// <param name="NoSubscribersNotification">The method that will be called when a publisher has no remaining subscribers</param>
		public Publisher(Action NoSubscribersNotification)
		{
			_noSubscribersNotification = NoSubscribersNotification;
		}

        /// <summary>
        /// Event based publishment of events. It is usually easier (and more efficient) to register subscribers via SubscriberAdapterBase and AddSubscription.
        /// </summary>
        public event EventHandler Event;

		/// <summary>
		/// Creates the dictionary on first use with capacity 32. Any caller using this property,
		/// Send included, will allocate it even when there are no subscribers.
		/// </summary>
		private PooledDictionary<int, SubscriberReference> EnsuredSubscriberDictionary
		{
			get
			{
            if (_subscriberDictionary == null)
            {
               _subscriberDictionary = new PooledDictionary<int, SubscriberReference>(32);
            }
            return _subscriberDictionary;
			}
		}

		/// <summary>
		/// Add a subscriber to this publisher
		/// </summary>
		/// <param name="subscriber">An ISubscriber that should be added as subscriber</param>
		public void AddSubscription(ISubscriber subscriber)
		{
			if (subscriber == null)
				return;

			// The dictionary itself is the lock object, so add, remove and prune are serialized
			// per publisher. A failed lock attempt is ignored, and the subscription is then simply
			// not added.
			if (!Eco.Support.EcoSupport.TryRetryLock(EnsuredSubscriberDictionary, delegate()
			{
				InternalAddSubscription(subscriber);
			}))
			{
			}
		}

		/// <summary>
		/// Remove a subscriber from this publisher
		/// </summary>
		/// <param name="subscriber">An ISubscriber that should be removed as subscriber</param>
		public void RemoveSubscription(ISubscriber subscriber)
		{
			// Returns early when the dictionary was never created or has already been disposed, so
			// removing from an empty publisher allocates nothing.
			if (subscriber == null || _subscriberDictionary==null)
				return;

			if (!Eco.Support.EcoSupport.TryRetryLock(_subscriberDictionary, delegate()
			{
				InternalRemoveSubscription(subscriber);
			}))
			{
			}
		}

		/// <summary>
		/// Remove subscriptions for subscribers that are not active.
		/// </summary>
		public void RemoveUnusedSubscribers()
		{
			if (_subscriberDictionary == null)
				return;

			if (!Eco.Support.EcoSupport.TryRetryLock(_subscriberDictionary, delegate()
				{
					InternalRemoveUnusedSubscribers();
				}))
			{
			}
		}

		void InternalAddSubscription(ISubscriber subscriber)
		{
			if (subscriber == null || _subscriberDictionary==null)
				return;

			// Subscribers are keyed by HashKey, not by reference. A second subscriber with the
			// same HashKey is treated as already subscribed and is only counted.
			if (_subscriberDictionary.ContainsKey(subscriber.HashKey))
			{
				// this subscriber has already subscribed, so the call can be discarded.
				AddSubscriptionCallsForExistingSubscriber++;
			}
			else
			{
				_subscriberDictionary.Add(subscriber.HashKey, new SubscriberReference(subscriber));
			    AddSubscriptionCalls++;

			    (subscriber as SubscriberAdapterBase)?.SubscribingToPublisher(this);
            }
        }

		void InternalRemoveSubscription(ISubscriber subscriber)
		{
            if (subscriber == null || _subscriberDictionary == null)
                return;
			SubscriberReference tmp;
			if (_subscriberDictionary.TryGetValue(subscriber.HashKey, out tmp))
			{
				_subscriberDictionary.Remove(subscriber.HashKey);
				tmp.CleanForFree();
				RemoveSubscriptionCalls++;
                (subscriber as SubscriberAdapterBase)?.UnsubscribingFromPublisher(this);
            }
            // Once the last subscriber is gone, the pooled dictionary is returned to its pool and
            // set to null. Every later access must therefore go through a null check or
            // EnsuredSubscriberDictionary.
            if (_subscriberDictionary!=null && _subscriberDictionary.Count == 0)
            {
                _subscriberDictionary.Dispose();
                _subscriberDictionary = null;
            }
            // The notification fires only when there are neither subscribers nor Event handlers.
            // It runs even if this particular subscriber was not found, as long as the publisher
            // is now empty.
            if (_noSubscribersNotification != null && Event==null && _subscriberDictionary==null) // no listeners
            {
		        _noSubscribersNotification();
            }
        }

		void InternalRemoveUnusedSubscribers()
		{
			if (_subscriberDictionary == null)
				return;

			// Removal edits the dictionary, so candidates are collected first and removed
			// afterwards. Count/10 is only an initial capacity guess; for example, 50 entries
			// gives 5. Subscribers that are alive but inactive are picked; entries whose
			// subscriber was collected are removed by key.
			List<ISubscriber> subscribersToRemove = new List<ISubscriber>(_subscriberDictionary.Count/10);
			List<int> deadKeys = new List<int>();
			foreach (KeyValuePair<int, SubscriberReference> kv in _subscriberDictionary)
			{
				if (!kv.Value.IsAlive)
					deadKeys.Add(kv.Key);
			}

					foreach (SubscriberReference sr in _subscriberDictionary.Values)
					{
						if (sr.IsAlive && !sr.IsActive)
						{
							// this subscriber should be removed
							subscribersToRemove.Add(sr.Subscriber);
						}
				
					}
			foreach (int key in deadKeys)
			{
				_subscriberDictionary.Remove(key);
			}
			foreach (ISubscriber subscriber in subscribersToRemove)
			{
				InternalRemoveSubscription(subscriber);
			}
			if (_subscriberDictionary != null && _subscriberDictionary.Count == 0)
			{
				_subscriberDictionary.Dispose();
				_subscriberDictionary = null;
				if (_noSubscribersNotification != null && Event == null)
					_noSubscribersNotification();
			}
			
		}


        /// <summary>
        /// Send an event to all subscribers
        /// </summary>
        /// <param name="sender">source of event </param>
        /// <param name="e">arguments for event</param>
        /// <returns> False = no active subscribers</returns>
        public bool Send(object sender, System.EventArgs e)
        {
			lock(this)
			{
			// While this thread is delaying events, the send is queued and nothing is delivered.
			// The return value reflects the current subscribers, not delivery.
			if (m_delayCounter != 0)
			{
				if (m_delayList == null)
					m_delayList = new List<DelayRec>();
				m_delayList.Add(new DelayRec() { pub = this, sender = sender, args = e });
				return HasSubscribers;
			}
			// Event handlers run before ISubscriber subscribers, and they run whether or not any
			// subscribers exist.
			if (Event != null)
                Event(sender, e);
			{
				lock(EnsuredSubscriberDictionary)
				{
				if (EnsuredSubscriberDictionary.Count > 0)
				{
					// The list holds strong references, so no subscriber can be collected while
					// Receive calls are under way. Null targets are skipped.
					List<ISubscriber> subscribers = new List<ISubscriber>(EnsuredSubscriberDictionary.Values.Count);
					// we must copy them to be able to remove those for whom the subscriber is no longer alive (we cannot readily modify the enumeration)
					foreach (SubscriberReference sr in EnsuredSubscriberDictionary.Values)
					{
						if (sr.Subscriber != null)
							subscribers.Add(sr.Subscriber);
					}
					bool foundDeadOnes = false;
						foreach (ISubscriber s in subscribers)
						{
							// A false return marks the subscriber for cleanup. Pruning happens
							// once, after all subscribers have received the event.
							if (!s.Receive(sender, e))
								foundDeadOnes = true;
						}
					if (foundDeadOnes)
						InternalRemoveUnusedSubscribers();
					}

				}
			}
			return HasSubscribers;
			}
        }

        #region IsAlive
     
        /// <summary>
        /// Returns true if a method should run, i.e. if it has subscribers or events	
        /// </summary>
        public bool HasSubscribers
        { get { return (_subscriberDictionary!=null && _subscriberDictionary.Count > 0) || Event != null; } }

        #endregion


		/// <summary>
		/// Calls nest: only the matching outermost StopDelayingEvents on the same thread releases
		/// the queue.
		/// </summary>
		public static void StartDelayingEvents()
		{
			m_delayCounter++;
		}
		public static void StopDelayingEvents()
		{
			StopDelayingEvents(null);			
		}
		public static void StopDelayingEvents(ISynchronizeInvoke dispatcher)
		{
			// An unbalanced Stop throws rather than letting the counter go negative.
			if (m_delayCounter == 0)
				throw new InvalidOperationException("No matching call to StartDelayingEvents");
			m_delayCounter--;
			// The queue is flushed only when the counter returns to zero. Because the counter is
			// already zero during replay, each queued Send delivers immediately instead of being
			// queued again.
			if (m_delayCounter == 0 && m_delayList != null && m_delayList.Count > 0)
			{
				if (dispatcher != null)
				{
					// do this on main thread
					DelayRec[] list = m_delayList.ToArray();
					dispatcher.BeginInvoke(new Action(() => SendDelayList(list)), null);
				}
				else
					// do this on this thread
					SendDelayList(m_delayList.ToArray());
				m_delayList.Clear();
			}		
		}
		private static void SendDelayList(DelayRec[] list)
		{
			foreach (DelayRec rec in list)
			{
				// Sends are replayed in the order they were queued, each on the publisher that
				// queued it.
				rec.pub.Send(rec.sender, rec.args);
			}
		}

		#region IExecutionAndDebug Members
		/// <summary>
		/// Required method which can have no real implementation. !!! internal use only.
		/// </summary>
		/// <param name="LowMemoryCondition"></param>
		public void PruneResources(bool LowMemoryCondition)
		{
			RemoveUnusedSubscribers();
		}

        /// <summary>
        /// Required method which may have little real implementation in most cases. !!! internal use only.
        /// </summary>
		public void CleanForFree()
		{
			if (_subscriberDictionary == null)
				return;
			if (_subscriberDictionary.Count==0)
				return;
			if (!Eco.Support.EcoSupport.TryRetryLock(_subscriberDictionary, delegate()
			{
				// The values are snapshotted with ToList, so deactivation callbacks cannot disturb
				// the enumeration. The entries stay in the dictionary; only their weak references
				// are dropped.
				foreach (SubscriberReference sr in _subscriberDictionary.Values.ToList())
				{
					if (sr.IsAlive)
                    {
                        (sr.Subscriber as SubscriberAdapterBase)?.Deactivate();
						sr.CleanForFree();
					}
				}
                // Clearing the callback means no no-subscriber notification can fire after
                // cleanup.
                _noSubscribersNotification = null;
            }))
			{
			}
		}

        /// <summary>
        /// Required method which may return null if no runtime information is available. !!! internal use only.
        /// </summary>
        /// <param name="owner">object is buried in</param>
        /// <param name="settings">debug settings</param>
        /// <param name="depth">recursion depth to go into</param>
        /// <returns>runtime information</returns>
        public EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth)
		{
			PublisherRuntimeInformation publisherRuntimeInformation = new PublisherRuntimeInformation();
			publisherRuntimeInformation.SubscriberCount = 0;
			if (_subscriberDictionary == null)
				return publisherRuntimeInformation;
			lock (_subscriberDictionary)
			{
				publisherRuntimeInformation.SubscriberCount = _subscriberDictionary.Count;
				// These LINQ queries are deferred, so every Count, Select and Except below
				// re-reads the dictionary and re-tests liveness, all while the lock is held.
				var intresting = _subscriberDictionary.Where(s => s.Value.IsAlive);
				var active = intresting.Where(s => s.Value.IsActive);
				publisherRuntimeInformation.SubscriberAliveCount = intresting.Count();
				publisherRuntimeInformation.SubscriberActiveCount = active.Count();
				publisherRuntimeInformation.SubscriberActiveHashes = active.Select(x => x.Value.Subscriber.GetHashCode()).ToList();
				// Except compares the key/value pairs, so the alive-but-inactive set is the alive
				// entries minus the active ones.
				publisherRuntimeInformation.SubscriberAliveButNotActiveHashes = intresting.Except(active).Select(x => x.Value.Subscriber.GetHashCode()).ToList();
				publisherRuntimeInformation.AddSubscriptionCalls = AddSubscriptionCalls;
				publisherRuntimeInformation.AddSubscriptionCallsForExistingSubscriber = AddSubscriptionCallsForExistingSubscriber;
				publisherRuntimeInformation.RemoveSubscriptionCalls = RemoveSubscriptionCalls;

				foreach (var keyValuePair in intresting)
				{
					if (keyValuePair.Value.Subscriber is SubscriberAdapterBase)
					{
						// better to show it's content than a mere count
						var subscriberAdatperBase = keyValuePair.Value.Subscriber as SubscriberAdapterBase;
						// Depth is decreased by one per level, which limits how far nested
						// diagnostics recurse.
						var runtimeInformation = subscriberAdatperBase.GetRuntimeInformation(this, settings, depth - 1);
						publisherRuntimeInformation.subscriberRuntimeInformation
								.Add(runtimeInformation as SubscriberRuntimeInformation);
					}
					else if (keyValuePair.Value.Subscriber is IExecutionAndDebug)
					{
						// better to show it's content than a mere count
						publisherRuntimeInformation.subscriberRuntimeInformation
							.Add((keyValuePair.Value.Subscriber as IExecutionAndDebug)
								.GetRuntimeInformation(this, settings, depth - 1) as SubscriberRuntimeInformation);
					}
				}
				return publisherRuntimeInformation;
			}
		}
		#endregion
	}

	public class PublisherListRuntimeInformation : EcoRuntimeInformation
	{
		public int PublisherCount = 0;
		public int PublisherListSize = 0;
		public int SubscriberCount = 0;
		public int SubscriberAliveCount = 0;
		public int SubscriberActiveCount = 0;
		public int MaxSubscribersOnPublisher = 0;
		public int CloneCount = 0;

		public int AddSubscriptionCalls = 0;
		public int AddSubscriptionCallsForExistingSubscriber = 0;
		public int RemoveSubscriptionCalls = 0;

		public string DefaultStringRepresentation;
		public string ClassName;
		public List<PublisherRuntimeInformation> publisherList = null;


        #region IDispose
        private bool disposedValue = false;

        /// <summary>
        /// Guarded by disposedValue, so repeated Dispose calls dispose child entries only once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this.publisherList != null)
                    {
                        foreach (var item in this.publisherList)
                        {
                            item?.Dispose();
                        }
                        this.publisherList.Clear();
                        this.publisherList = null;
                    }
                }
                disposedValue = true;
            }
        }

        #endregion
    }


	public class DefaultFrontsideLocatorRuntimeInformation : EcoRuntimeInformation
	{
        public string Classname;
		public string DefaultStringRepresentation;
		public PublisherListRuntimeInformation PublisherList;

        #region IDispose
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.PublisherList?.Dispose();
                }
                disposedValue = true;
            }
        }

        #endregion
    }

	public class PublisherForClassRuntimeInformation : EcoRuntimeInformation
	{
		public int ObjectCount = 0;

		public int PublisherCount = 0;
		public int EmptyPublisherCount = 0;
		public int SubscriberCount = 0;
		public int SubscriberAliveCount = 0;
		public int SubscriberActiveCount = 0;
		public int SubscribersActiveUniqueCount = 0;

		public string ClassName;
		public string StackTraceHTML;

		public List<DefaultFrontsideLocatorRuntimeInformation> locatorInformation = null;
		public List<DefaultFrontsideLocatorRuntimeInformation> interestingLocators = null;

		public List<PublisherRuntimeInformation> publisherRuntimeDetails = null;

        #region IDispose
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this.locatorInformation != null)
                    {
                        foreach (var item in this.locatorInformation)
                        {
                            item?.Dispose();
                        }
                        this.locatorInformation = null;
                    }
                    if (interestingLocators != null)
                    {
                        foreach (var item in this.interestingLocators)
                        {
                            item?.Dispose();
                        }
                        this.interestingLocators = null;
                    }

                    if (publisherRuntimeDetails != null)
                    {
                        foreach (var item in this.publisherRuntimeDetails)
                        {
                            item?.Dispose();
                        }
                        this.publisherRuntimeDetails = null;
                    }
                }
                disposedValue = true;
            }
        }

        #endregion
    }

	public abstract class PublisherList : IExecutionAndDebug
	{
        public abstract Publisher this[int index] { get; }

		protected abstract bool TryAdd(int index, Publisher publisher);

		public abstract PublisherList Remove(int index);
		
		public abstract int MinIndex { get; }
		public abstract int Length { get; }

		/// <summary>
		/// Returns either the same list or a new larger copy, so callers must store the returned
		/// value. A new list starts at newIndex with 4 slots.
		/// </summary>
		public static PublisherList EnsurePublisher(PublisherList oldList, int newIndex, Action NoSubscribersNotification=null)
		{
			if (oldList == null)
				oldList = new PublisherListMulti(newIndex, 4);
			// An existing publisher at newIndex is kept, and the notification argument is then
			// ignored.
			if (oldList[newIndex] != null)
				return oldList;
			Publisher newPub = new Publisher(NoSubscribersNotification);
			if (oldList.TryAdd(newIndex, newPub))
				return oldList;

			// we need to make a copy with a new index
			int newMinIndex = Math.Min(-2, oldList.MinIndex); // always include -1 and 0
			int newSize = 
				(oldList.Length / 16 + 1) * 16; // add 16 (rounded up)
			if (newMinIndex < oldList.MinIndex)
				newSize += oldList.MinIndex - newMinIndex;// add the old indices

			if (newIndex < newMinIndex)
			{
				newSize += newMinIndex - newIndex;
				newMinIndex = newIndex;
			}
			else if (!(newIndex < newMinIndex + newSize - 1))
			{
				newSize = newIndex - newMinIndex + 1; // add to end
			}
			PublisherListMulti newPubList = new PublisherListMulti(newMinIndex, newSize);
			if (!newPubList.TryAdd(newIndex, newPub))
				throw new InvalidOperationException("Internal Error: Failed to add new publisher to publisher list");
			int oldMaxIndex = oldList.MinIndex + oldList.Length - 1;
			for (int i = oldList.MinIndex; i <= oldMaxIndex; i++)
				if (!newPubList.TryAdd(i, oldList[i]))
					throw new InvalidOperationException("Internal Error: Failed to add old publisher to publisher list");
			newPubList.CloneCount = oldList.CloneCount + 1;
			// The old list is emptied after copying, so it no longer references the moved
			// publishers.
			oldList.Clear();
			return newPubList;
		}

		protected abstract void Clear();

		public abstract bool IsWithoutPublishers { get; }
		/// <summary>
		/// We want to monitor the amount of cloning being done
		/// </summary>
		public abstract int CloneCount { get; internal set; }

		#region IExecutionAndDebug Members

		public abstract void CleanForFree();

		public abstract void PruneResources(bool LowMemoryCondition);

		public abstract EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth);

		#endregion
	}

	/// <summary>
	/// Publisher list backed by an array whose first slot corresponds to the minimum index.
	/// </summary>
	public sealed class PublisherListMulti : PublisherList
	{
		private readonly int m_MinIndex;
		private readonly Publisher[] m_Publishers; // zero based array
		private int m_CloneCount;

		public PublisherListMulti(int minIndex, int size)
		{
			m_MinIndex = minIndex;
			m_Publishers = new Publisher[size];
		}

		/// <summary>
		/// Returns false for an index outside the slots, which tells EnsurePublisher to grow the
		/// list. An existing entry at that index is overwritten.
		/// </summary>
		protected override bool TryAdd(int index, Publisher publisher)
		{
			int ix = index - m_MinIndex;
			if (ix < 0 || ix >= m_Publishers.Length)
				return false;
			m_Publishers[ix] = publisher;
			return true;
		}

        public override Publisher this[int index]
        {
            get
			{
				int ix = index - m_MinIndex;
				if (ix < 0 || ix >= m_Publishers.Length)
					return null;
				return m_Publishers[ix];
			}
        }

		/// <summary>
		/// Clears the slot in place and always returns the same instance; an index outside the
		/// slots is ignored.
		/// </summary>
		public override PublisherList Remove(int index)
		{
			int ix = index - m_MinIndex;
			if (ix < 0 || ix >= m_Publishers.Length)
				return this;
			m_Publishers[ix] = null;
			return this;
		}

		public override int MinIndex
		{
			get
			{
				return m_MinIndex;
			}
		}

		public override int Length
		{
			get
			{
				return m_Publishers.Length;
			}
		}

		public override bool IsWithoutPublishers
		{
			get
			{
				return (!m_Publishers.Any(p => p != null));
			}
		}

		public override int CloneCount
		{
			get
			{
				return m_CloneCount;
			}

			internal set
			{
				m_CloneCount = value;
			}
		}
		///<summary>empties all publisher slots</summary>
		protected override void Clear()
		{
			if (m_Publishers != null)
			{
				for (int ix = 0; ix < m_Publishers.Length; ix++)
					m_Publishers[ix] = null;
			}
			return;
		}

		/// <summary>
		/// cleans up all publishers for their subscribers
		/// </summary>
		public override void CleanForFree()
		{
			if (m_Publishers != null)
			{
				foreach (Publisher pub in m_Publishers)
				{
					if (pub != null)
						pub.CleanForFree();
				}
			}
			return;
		}

		/// <summary>
		/// Removes all publishers without subscribers.
		/// </summary>
		public override void PruneResources(bool LowMemoryCondition)
		{
			int removed = 0;
			if (m_Publishers != null)
			{
				for (int ix = 0; ix < m_Publishers.Length; ix++)
				{
					Publisher pub = m_Publishers[ix];
					if (pub != null)
					{
						pub.PruneResources(LowMemoryCondition);
						if (!pub.HasSubscribers)
						{
							// The slot is cleared before cleanup, so the list no longer references
							// a publisher that has no subscribers.
							m_Publishers[ix] = null;
							pub.CleanForFree();
							removed++;
						}
					}
                }
            }
            return;
		}

		public override EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth)
		{
			PublisherListRuntimeInformation publisherListRuntimeInformation = new PublisherListRuntimeInformation();
			publisherListRuntimeInformation.PublisherListSize = m_Publishers.Length;
			publisherListRuntimeInformation.CloneCount = this.CloneCount;
			if (m_Publishers != null && depth > 0)
			{
				// The optional FeatureIndex setting limits the output to one slot. It is compared
				// with the slot position i, not with the reported Index.
				int? publisherIndex = settings.GetValue("FeatureIndex") as int?;
				publisherListRuntimeInformation.publisherList = new List<PublisherRuntimeInformation>(m_Publishers.Length);
				// Scanning starts at slot |MinIndex|. For example, with MinIndex -2 the scan
				// starts at slot 2, which holds index 0 and is reported as Index 0.
				int offset = Math.Max(-this.MinIndex, this.MinIndex);
				for (int i = offset; i < m_Publishers.Length; i++)
				{
					if (publisherIndex == null || (i == publisherIndex))
					{
						if (m_Publishers[i] != null)
						{
							// Publisher detail depth is capped at 2, whatever depth was requested.
							var rtInfo = m_Publishers[i].GetRuntimeInformation(this, settings, Math.Min(depth - 1, 2)) as PublisherRuntimeInformation;
							rtInfo.Index = i-offset;
							publisherListRuntimeInformation.publisherList.Add(rtInfo);
						}
					}
				}

				publisherListRuntimeInformation.PublisherCount = publisherListRuntimeInformation.publisherList.Count();
				publisherListRuntimeInformation.SubscriberCount = publisherListRuntimeInformation.publisherList.Select(x => x.SubscriberCount).Sum();
				publisherListRuntimeInformation.SubscriberAliveCount = publisherListRuntimeInformation.publisherList.Select(x => x.SubscriberAliveCount).Sum();
				publisherListRuntimeInformation.SubscriberActiveCount = publisherListRuntimeInformation.publisherList.Select(x => x.SubscriberActiveCount).Sum();
				// Max throws on an empty sequence, hence the count check.
				if (publisherListRuntimeInformation.publisherList.Count > 0)
					publisherListRuntimeInformation.MaxSubscribersOnPublisher = publisherListRuntimeInformation.publisherList.Select(x => x.SubscriberCount).Max();
                publisherListRuntimeInformation.AddSubscriptionCalls = publisherListRuntimeInformation.publisherList.Select(x => x.AddSubscriptionCalls).Sum();
                publisherListRuntimeInformation.AddSubscriptionCallsForExistingSubscriber = publisherListRuntimeInformation.publisherList.Select(x => x.AddSubscriptionCallsForExistingSubscriber).Sum();
                publisherListRuntimeInformation.RemoveSubscriptionCalls = publisherListRuntimeInformation.publisherList.Select(x => x.RemoveSubscriptionCalls).Sum();
            }
			return publisherListRuntimeInformation;
		}
	}

}
