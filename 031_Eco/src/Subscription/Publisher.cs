using Eco.Model;
using Eco.Objects;
using Eco.Services;
using Eco.Support;
using Eco.Tools.PrimitiveTypeConstructors;
using Eco.Type;
using Collections.Pooled;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Threading;

namespace Eco.Subscription
{
	/// <summary>
	/// Implements the interface IPublisher.
	/// 
	/// It holds an ordinary .NET event but avoids it becoming a strong root
	/// for the subscribers by keeping a weak reference to them. Subscribers
	/// are removed if they are subscribed and their controller-object expire.
	/// 
	/// Not the fastest for sending, but adding and removing a subscriber
	/// is fast. It was faster than the .NET event on my computer, which was
	/// the main reason for implementing this class.
	/// 
	/// Two different subscribers with the same hash key are allowed.
	/// 
	/// It is important for the same publisher to send several times to the same subscriber
	/// for subscribers that implement the Dijkstra principle of having a controller object.
	/// </summary>
	///
	public sealed class Publisher : IExecutionAndDebug
	{
		PooledDictionary<int, SubscriberReference> _subscriberDictionary;
		private PooledDictionary<int, SubscriberReference> EnsuredSubscriberDictionary => _subscriberDictionary ?? (_subscriberDictionary = new PooledDictionary<int, SubscriberReference>(32));

		public event EventHandler Event;

		// Hold a weak reference to the subscriber.
		// This allows the controller object to go out of scope and be garbage collected.
		private class SubscriberReference
		{
			private WeakReference subscriberWeakReference;

			public SubscriberReference(ISubscriber subscriber)
			{
				this.subscriberWeakReference = new WeakReference(subscriber);
			}

			public ISubscriber Subscriber
			{
				get { return subscriberWeakReference.Target as ISubscriber; }
			}

			public bool IsAlive
			{
				get { return subscriberWeakReference.IsAlive; }
			}

			public bool IsActive
			{
				// IsAlive is checked before Target is read, so a collection in between can still
				// make Subscriber null.
				get { return IsAlive && Subscriber.IsActive(); }
			}

			public void CleanForFree()
			{
				// Clearing Target and dropping the WeakReference leaves IsAlive unusable
				// afterwards, because it would throw on null.
				if (subscriberWeakReference != null && subscriberWeakReference.IsAlive)
					subscriberWeakReference.Target = null;
				subscriberWeakReference = null;
			}
		}

		Action _noSubscribersNotification = null;

		int AddSubscriptionCalls = 0;
		int AddSubscriptionCallsForExistingSubscriber = 0;
		int RemoveSubscriptionCalls = 0;

		public Publisher()
		{
		}

		public Publisher(Action NoSubscribersNotification)
		{
			_noSubscribersNotification = NoSubscribersNotification;
		}

		public void AddSubscription(ISubscriber subscriber)
		{
			if (subscriber == null) return;
			// The result of TryRetryLock is ignored, so a failed lock attempt silently drops the
			// subscription.
			if (!EcoSupport.TryRetryLock(EnsuredSubscriberDictionary, () => { InternalAddSubscription(subscriber); }))
			{
			}
		}

		public void RemoveSubscription(ISubscriber subscriber)
		{
			if (subscriber == null || _subscriberDictionary == null) return;

			if (!EcoSupport.TryRetryLock(_subscriberDictionary, () => { InternalRemoveSubscription(subscriber); }))
			{
			}
		}

		public void RemoveUnusedSubscribers()
		{
			if (_subscriberDictionary == null) return;

			if (!EcoSupport.TryRetryLock(_subscriberDictionary, () => { InternalRemoveUnusedSubscribers(); }))
			{
			}
		}

		private void InternalAddSubscription(ISubscriber subscriber)
		{
			if (subscriber == null || _subscriberDictionary == null) return;

			// Subscribers are keyed by HashKey, so a second subscriber with the same HashKey is
			// counted but never stored and never receives events.
			if (_subscriberDictionary.ContainsKey(subscriber.HashKey))
			{
				AddSubscriptionCallsForExistingSubscriber++;
			}
			else
			{
				_subscriberDictionary.Add(subscriber.HashKey, new SubscriberReference(subscriber));
				AddSubscriptionCalls++;
                (subscriber as SubscriberAdapterBase)?.SubscribingToPublisher(this);
            }
		}

		private void InternalRemoveSubscription(ISubscriber subscriber)
		{
			if (subscriber == null || _subscriberDictionary == null) return;

			if (_subscriberDictionary.TryGetValue(subscriber.HashKey, out SubscriberReference subscriberReference))
			{
				_subscriberDictionary.Remove(subscriber.HashKey);
				subscriberReference.CleanForFree();
				RemoveSubscriptionCalls++;

                (subscriber as SubscriberAdapterBase)?.UnsubscribingFromPublisher(this);
            }
			// The dictionary is disposed and nulled once it becomes empty, so later Add calls
			// rebuild it through EnsuredSubscriberDictionary.
			if(_subscriberDictionary != null && _subscriberDictionary.Count == 0)
            {
				_subscriberDictionary.Dispose();
				_subscriberDictionary = null;
            }
			// The notification fires only when no pooled subscribers and no ordinary event
			// handlers remain. It can fire again on later removals, even if nothing was removed.
			if(_noSubscribersNotification != null && Event == null && _subscriberDictionary == null)
            {
				_noSubscribersNotification();
            }
		}

		private void InternalRemoveUnusedSubscribers()
		{
			if (_subscriberDictionary == null) return;
			// The initial capacity guesses that about a tenth of subscribers are inactive. It is
			// only a sizing hint.
			var deleteList = new List<ISubscriber> (_subscriberDictionary.Count / 10);
            var deadKeys = new List<int>();
            foreach (var subscriberPair in _subscriberDictionary)
            {
                // Collected references have no subscriber to pass to removal, so they are
                // removed by key.
                var subscriber = subscriberPair.Value.Subscriber;
                if (subscriber == null)
                    deadKeys.Add(subscriberPair.Key);
                else if (!subscriber.IsActive())
                    deleteList.Add(subscriber);
            }
            foreach (var key in deadKeys)
                _subscriberDictionary.Remove(key);
            foreach (var subscriber in deleteList)
            {
                InternalRemoveSubscription(subscriber);
            }
        }

		// return false if no subscribers
		public bool Send(object sender, EventArgs e)
		{
			// Send locks the publisher itself and then the subscriber dictionary, so a subscriber
			// that sends again from Receive re-enters these locks on the same thread.
			lock (this)
			{
				// While delaying is active on this thread, the event is queued instead of sent.
				// The return value then reports current subscribers, not delivery.
				if (m_delayCounter != 0)
				{
					if (m_delayList == null)
						m_delayList = new List<DelayRec>();
					m_delayList.Add(new DelayRec { pub = this, sender = sender, args = e });
					return HasSubscribers;
				}

				if (Event != null)
					Event(sender, e);

				// Accessing EnsuredSubscriberDictionary here recreates an empty dictionary even
				// when all subscriptions have been removed.
				lock (EnsuredSubscriberDictionary)
				{
					if (EnsuredSubscriberDictionary.Count > 0)
					{
						// Live subscribers are snapshotted first so that removal in
						// InternalRemoveUnusedSubscribers does not modify the dictionary while it
						// is being enumerated.
						var activeSubscribers = new List<ISubscriber>(EnsuredSubscriberDictionary.Values.Count);

						foreach (var subscriberReference in EnsuredSubscriberDictionary.Values)
						{
							// Target is read twice, and the subscriber can be collected in
							// between. That is why the null check guards only the first read.
							if (subscriberReference.Subscriber != null)
								activeSubscribers.Add(subscriberReference.Subscriber);
						}

						bool deleteUnusedSubscribers = false;

						foreach (ISubscriber subscriber in activeSubscribers)
						{
							// A subscriber returning false from Receive triggers a sweep of every
							// alive but inactive subscriber, not only the one that returned false.
							if (!subscriber.Receive(sender, e))
								deleteUnusedSubscribers = true;
						}
						if (deleteUnusedSubscribers)
							InternalRemoveUnusedSubscribers();
					}
				}
				return HasSubscribers;
			}
		}

		public bool HasSubscribers
		{
			get { return !(_subscriberDictionary == null || (_subscriberDictionary.Count <= 0)) || Event != null; }
		}

		#region Delaying events
		// Delaying events is a service that can be used to avoid cascading event chains by sending all
		// delayed events at a later stage of the event cycle. Typically between all properties have been
		// updated. The delaying works by a counter. All StartDelayingEvents will increment it and all
		// StopDelayingEvents will decrement it. When the counter reaches zero events will be sent.

		[System.ThreadStatic]
		static List<DelayRec> m_delayList;

		/// <summary>
		/// Both the counter and the queue are per thread. Start and Stop must pair up on the same
		/// thread, and events queued on one thread are never flushed by another.
		/// </summary>
		[System.ThreadStatic]
		static int m_delayCounter;

		private struct DelayRec
		{
			public Publisher pub; public object sender; public EventArgs args;
		}

		/// <summary>
		/// Start to delay events
		/// </summary>
		public static void StartDelayingEvents()
		{
			m_delayCounter++;
		}

		/// <summary>
		/// Stop to delay events. If counter reaches zero all delayed events will be sent.
		/// </summary>
		public static void StopDelayingEvents()
		{
			StopDelayingEvents(null);
		}

		/// <summary>
		/// Stop to delay events. If counter reaches zero all delayed events will be sent in the thread associated with the dispatcher.
		/// </summary>
		public static void StopDelayingEvents(Dispatcher dispatcher)
		{
			if (m_delayCounter == 0)
				throw new System.InvalidOperationException("No matching call to StartDelayingEvents");
			m_delayCounter--;
			// The queue is flushed only when the outermost Stop call brings the counter to zero.
			if (m_delayCounter == 0 && m_delayList != null && m_delayList.Count > 0)
			{
				if (dispatcher != null)
				{
					// The array is copied before Clear so the dispatcher callback, which runs
					// later, still sees the queued events.
					var list = m_delayList.ToArray();
					dispatcher.BeginInvoke((Action)(() => SendDelayList(list)));
				}
				else
					SendDelayList(m_delayList.ToArray());
				m_delayList.Clear();
			}
		}

		private static void SendDelayList(DelayRec[] list)
                {
			foreach (var item in list)
                {
				item.pub.Send(item.sender, item.args);
                }
                }
				#endregion

		public void PruneResources(bool LowMemoryCondition)
		{
			RemoveUnusedSubscribers();
		}

		public void CleanForFree()
		{
			if (_subscriberDictionary == null) return;
			if (_subscriberDictionary.Count == 0) return;

			if (!EcoSupport.TryRetryLock(_subscriberDictionary, () => {
				var deleteList = _subscriberDictionary.Values.ToList();

				foreach (var subscriberReference in deleteList)
				{
					// Only live subscribers are deactivated. Entries stay in the dictionary with
					// their weak references cleared, and the no-subscribers callback is dropped.
					if (subscriberReference.IsAlive)
					{
						(subscriberReference.Subscriber as SubscriberAdapterBase)?.Deactivate();
						subscriberReference.CleanForFree();
					}
				}
				_noSubscribersNotification = null;
			}))
			{
			}
		}

		public EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth)
		{
			var result = new PublisherRuntimeInformation();
			result.SubscriberCount = 0;
			if (_subscriberDictionary == null) return result;

			lock (_subscriberDictionary)
			{
				result.SubscriberCount = _subscriberDictionary.Count;
				// These queries are lazy and are evaluated again by each Count, Select and Except
				// call below, so a subscriber collected between calls can make the counts
				// disagree.
				var isAliveSubscribers = _subscriberDictionary.Where(s => s.Value.IsAlive);
				var isActiveSubscribers = isAliveSubscribers.Where(s => s.Value.IsActive);

				result.SubscriberAliveCount = isAliveSubscribers.Count();
				result.SubscriberActiveCount = isActiveSubscribers.Count();
				result.SubscriberActiveHashes = isActiveSubscribers.Select(x => x.Value.Subscriber.GetHashCode()).ToList();
				result.SubscriberAliveButNotActiveHashes = isAliveSubscribers.Except(isActiveSubscribers).Select(x => x.Value.Subscriber.GetHashCode()).ToList();
				result.AddSubscriptionCalls = AddSubscriptionCalls;
				result.AddSubscriptionCallsForExistingSubscriber = AddSubscriptionCallsForExistingSubscriber;
				result.RemoveSubscriptionCalls = RemoveSubscriptionCalls;

				foreach (var subscriberKVP in isAliveSubscribers)
				{
					if (subscriberKVP.Value.Subscriber is SubscriberAdapterBase)
					{
						var subscriberAdapter = subscriberKVP.Value.Subscriber as SubscriberAdapterBase;
						var ownerInfo = subscriberAdapter.GetRuntimeInformation(this, settings, depth - 1) as SubscriberRuntimeInformation;
						result.subscriberRuntimeInformation.Add(ownerInfo as SubscriberRuntimeInformation);
					}
					else if (subscriberKVP.Value.Subscriber is IExecutionAndDebug)
						result.subscriberRuntimeInformation.Add((subscriberKVP.Value.Subscriber as IExecutionAndDebug).GetRuntimeInformation(this, settings, depth - 1) as SubscriberRuntimeInformation);
				}
			}
			return result;
		}
	}

	public class PublisherListRuntimeInformation : EcoRuntimeInformation
	{
		private bool disposedValue;

		#region IDisposable Support
		/// <summary>
		/// Disposes each child report, then drops the list. The disposedValue flag makes repeated
		/// calls no-ops.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					if (publisherList != null)
					{
						foreach(var li in publisherList)
						{
							li?.Dispose();
						}
						publisherList.Clear();
						publisherList = null;
					}
				}
				disposedValue = true;
			}
		}
		#endregion

		public string DefaultStringRepresentation;
		public string ClassName;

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
		public List<PublisherRuntimeInformation> publisherList = null;
	}
	public class DefaultFrontsideLocatorRuntimeInformation : EcoRuntimeInformation
	{
		private bool disposedValue;

		#region IDisposable Support
		protected override void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					PublisherList?.Dispose();
				}
				disposedValue = true;
			}
		}
		#endregion

		public string Classname;
		public string DefaultStringRepresentation;
		public PublisherListRuntimeInformation PublisherList;
	}

	public class PublisherForClassRuntimeInformation : EcoRuntimeInformation
	{
		private bool disposedValue;

		#region IDisposable Support
		protected override void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					if (locatorInformation != null)
					{
						foreach (var li in locatorInformation)
						{
							li?.Dispose();
						}
						locatorInformation = null;
					}
					if (interestingLocators != null)
					{
						foreach (var li in interestingLocators)
						{
							li?.Dispose();
						}
						interestingLocators = null;
					}
					if (publisherRuntimeDetails != null)
					{
						foreach (var li in publisherRuntimeDetails)
						{
							li?.Dispose();
						}
						publisherRuntimeDetails = null;
					}
				}
				disposedValue = true;
			}
		}
		#endregion

		public string ClassName;
		public string StackTraceHTML;
		public int ObjectCount = 0;
		public int PublisherCount = 0;
		public int EmptyPublisherCount = 0;
		public int SubscriberCount = 0;
		public int SubscriberAliveCount = 0;
		public int SubscriberActiveCount = 0;
		public int SubscribersActiveUniqueCount = 0;
		public List<DefaultFrontsideLocatorRuntimeInformation> locatorInformation = null;
		public List<DefaultFrontsideLocatorRuntimeInformation> interestingLocators = null;
		public List<PublisherRuntimeInformation> publisherRuntimeDetails = null;
	}

	/// <summary>
	/// An abstract list of publishers. Users should only use Publisher this[int index] and EnsurePublisher(...).
	/// Client code should not store references to a publisher list but should always us publisher[publisherIndex] to
	/// use the current publisher for a certain index. That is important since the publisher list may create a new
	/// publisher list with more and different publishers when subscribing to objects.
	/// The search speed etc. is dependent on the type of derived publisher list. This is an abstract class
	/// so that the interface can be the same independently on how the list is implemented. This means that
	/// the dispose method could be added if the resource management becomes too difficult with PublisherListMulti.
	/// </summary>
	public abstract class PublisherList : IExecutionAndDebug
	{
		/// <summary>
		/// Get an existing publisher for a certain index or null if there is none with that index.
		/// </summary>
		public abstract Publisher this[int index] { get; }

		/// <summary>
		/// Try to add a publisher to the publisher list for a certain index. The implementation of the publisher list
		/// may decide to copy itself to a new list and then return false for this method.
		/// </summary>
		protected abstract bool TryAdd(int index, Publisher publisher);

		/// <summary>
		/// Remove a publisher from the publisher list for a certain index.
		/// </summary>
		public abstract PublisherList Remove(int index);

		/// <summary>
		/// The smallest index now occupied by a publisher (may not occupy a publisher)
		/// </summary>
		public abstract int MinIndex { get; }

		/// <summary>
		/// Total number of indices now occupied by publishers (may not occupy a publisher)
		/// </summary>
		public abstract int Length { get; }

		/// <summary>
		/// Is this list completely without publishers?
		/// </summary>
		public abstract bool IsWithoutPublishers { get; }

		/// <summary>
		/// The unique id of the publisher list. Not in use currently but can be useful for debugging.
		/// </summary>
		public abstract int CloneCount { get; internal set; }

		// Clear all published patterns. This is automatically called by EnsurePublisher when it replaces the publisher list.
		protected abstract void Clear();

		/// <summary>
		/// Removes all resources allocated by the publisher list. Should be called when a whole class is fetched from aggregate or when
		/// an object is made to ghost.
		/// </summary>
		public abstract void CleanForFree();

		public abstract void PruneResources(bool LowMemoryCondition);

		/// <summary>
		/// Method to ensure that the publisher list has a publisher for a certain index.
		/// The method creates a copy of the publisher list and increments the uniqueID if the
		/// publisher list had to be changed.
		/// </summary>
		public static PublisherList EnsurePublisher(PublisherList oldList, int newIndex, Action NoSubscribersNotification = null)
		{
			// A null list is created starting at newIndex with room for four slots. Later indices
			// below newIndex force a copy through the growth path.
			if (oldList == null)
				oldList = new PublisherListMulti(newIndex, 4);   // will typically be a singleton subscriber for the GUI

			if (oldList[newIndex] != null)
				return oldList;

			var newPublisher = new Publisher(NoSubscribersNotification);
			if (oldList.TryAdd(newIndex, newPublisher))
				return oldList;

			// Index -2 is forced into every grown list so that the frequently used slots -1 and 0
			// always fall inside the array. For example, MinIndex 0 and Length 4 give newMinIndex
			// -2 and newSize 16 + 2 = 18.
			int newMinIndex = Math.Min(-2, oldList.MinIndex);    // always keep the 1 and conventional indexes 0 and -1 to make sure that they exist directly since they are the most frequently encountered (GUI and derivedAttributeObservers)
			// The size rounds up to the next multiple of 16 and is always strictly larger than the
			// old length: length 16 gives 32, and length 4 gives 16.
			int newSize = ((oldList.Length / 16) + 1) * 16;

			if (newMinIndex < oldList.MinIndex)
				newSize += (oldList.MinIndex - newMinIndex);

			if (newIndex < newMinIndex)
			{
				newSize += (newMinIndex - newIndex);
				newMinIndex = newIndex;
			}
			else if (newIndex >= newMinIndex + newSize - 1)
			{
				newSize = newIndex - newMinIndex + 1;
			}

			var newList = new PublisherListMulti(newMinIndex, newSize);

			if (!newList.TryAdd(newIndex, newPublisher))
				throw new InvalidOperationException("Internal Error: Failed to add new publisher to publisher list");

			// Every old slot is copied, including empty ones. Null entries are stored as null, so
			// the copy keeps positions unchanged.
			int max = oldList.MinIndex + oldList.Length - 1;
			for (int i = oldList.MinIndex; i <= max; i++)
				if (!newList.TryAdd(i, oldList[i]))
					throw new InvalidOperationException("Internal Error: Failed to add old publisher to publisher list");

			newList.CloneCount = oldList.CloneCount + 1;
			// The old list is emptied after copying so it no longer holds the publishers. Callers
			// must switch to the returned list.
			oldList.Clear();  // don't allow circular referencing
			return newList;
		}


		public abstract EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth);
	}

	/// <summary>
	/// A publisher list implemented by a single array with an offset. It is used as the publisher in an object expected to have more than one event subscriber.
	/// The probability of needing to allocate a new PublisherListMulti if sub-objects are added later can be reduced by stretching the array to include
	/// indices -1 and 0 since they are very likely to be used for slots that are added later on.
	/// </summary>
	public sealed class PublisherListMulti : PublisherList
	{
		readonly int m_MinIndex;                   // offset into array
		readonly Publisher[] m_Publishers;  // array
		int m_CloneCount = 0;

		/// <summary>
		/// Construct a new publisher list based on an array
		/// </summary>
		public PublisherListMulti(int minIndex, int size)
		{
			m_MinIndex = minIndex;
			m_Publishers = new Publisher[size];
		}

		protected override bool TryAdd(int index, Publisher publisher)
		{
			int arrayIndex = index - m_MinIndex;
			if (arrayIndex < 0 || arrayIndex >= m_Publishers.Length)
				return false;

			m_Publishers[arrayIndex] = publisher;
			return true;
		}

		public override Publisher this[int index]
		{
			get
			{
				int arrayIndex = index - m_MinIndex;
				if (arrayIndex < 0 || arrayIndex >= m_Publishers.Length)
					return null;
				else
					return m_Publishers[arrayIndex];
			}
		}

		public override PublisherList Remove(int index)
		{
			int arrayIndex = index - m_MinIndex;
			if (arrayIndex < 0 || arrayIndex >= m_Publishers.Length)
			{
				// An index outside the array is ignored, and the same list is returned unchanged.
				return this;  // inconsistent use
			}
			m_Publishers[arrayIndex] = null;
			return this;
		}

		public override int MinIndex { get { return m_MinIndex; } }

		public override int Length { get { return m_Publishers.Length; } }

		public override bool IsWithoutPublishers
		{
			get { return !m_Publishers.Any(p => p != null); }
		}

		public override int CloneCount
		{
			get { return m_CloneCount; }
			internal set { m_CloneCount = value; }
		}

		protected override void Clear()
		{
			if (m_Publishers != null)
			{
				for (int i = 0; i < m_Publishers.Length; i++)
					m_Publishers[i] = null;
			}
		}

		public override void CleanForFree()
		{
			if (m_Publishers != null)
			{
				foreach (var publisher in m_Publishers)
				{
					if (publisher != null)
						publisher.CleanForFree();
				}
			}
		}

		public override void PruneResources(bool LowMemoryCondition)
		{
			int count = 0;

			if (m_Publishers != null)
			{
				for (int i = 0; i < m_Publishers.Length; i++)
				{
					Publisher publisher = m_Publishers[i];

					if (publisher != null)
					{
						publisher.PruneResources(LowMemoryCondition);

						// Publishers left without subscribers after pruning are removed from the
						// slot and cleaned. The count is only tallied locally.
						if (!publisher.HasSubscribers)
						{
							m_Publishers[i] = null;
							publisher.CleanForFree();
							count++;
						}
					}
				}
			}
		}

		public override EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth)
		{
			PublisherListRuntimeInformation result = new PublisherListRuntimeInformation();
			result.PublisherListSize = m_Publishers.Length;
			result.CloneCount = CloneCount;

			if (m_Publishers != null && depth > 0)
			{
				// An optional FeatureIndex setting limits the report to one slot. It is compared
				// against the array position, not against the offset index.
				int? index = settings.GetValue("FeatureIndex") as int?;

				result.publisherList = new List<PublisherRuntimeInformation>(m_Publishers.Length);
				// The loop starts at max(-MinIndex, MinIndex) rather than 0. For MinIndex -2 it
				// starts at array slot 2, which is index 0, and reports the slot relative to that
				// offset.
				var offset = Math.Max(-MinIndex, MinIndex);

				for (var i = offset; i < m_Publishers.Length; ++i)
				{
					if ((index == null || i == index))
					{
						Publisher publisher = m_Publishers[i];
						if (publisher != null)
						{
							var p = publisher.GetRuntimeInformation(this, settings, Math.Min(depth - 1, 2)) as PublisherRuntimeInformation;
							p.Index = i - offset;
							result.publisherList.Add(p);
						}
					}
				}
				result.PublisherCount = result.publisherList.Count();
				result.SubscriberCount = result.publisherList.Select(x => x.SubscriberCount).Sum();
				result.SubscriberAliveCount = result.publisherList.Select(x => x.SubscriberAliveCount).Sum();
				result.SubscriberActiveCount = result.publisherList.Select(x => x.SubscriberActiveCount).Sum();
				// Max throws on an empty sequence, so it is called only when at least one
				// publisher is reported.
				if (result.publisherList.Count > 0)
					result.MaxSubscribersOnPublisher = result.publisherList.Select(x => x.SubscriberCount).Max();
				result.AddSubscriptionCalls = result.publisherList.Select(x => x.AddSubscriptionCalls).Sum();
				result.AddSubscriptionCallsForExistingSubscriber = result.publisherList.Select(x => x.AddSubscriptionCallsForExistingSubscriber).Sum();
				result.RemoveSubscriptionCalls = result.publisherList.Select(x => x.RemoveSubscriptionCalls).Sum();
			}
			return result;
		}
	}
}
