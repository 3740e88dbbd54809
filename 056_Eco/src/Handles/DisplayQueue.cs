using System;
using System.Collections.Generic;

namespace Eco.Handles
{
	/// <summary>
	/// Work that updates what is displayed, collected so that it runs later, once, on the thread
	/// that shows the data (a UI dequeuer calls DisplayAll when OnQueueNotEmpty is raised, or at
	/// idle). Items are run in the order they were queued; items queued while DisplayAll runs are
	/// run by the same call.
	/// </summary>
	public static class DisplayQueue
	{
		private static readonly object s_Lock = new object();
		private static readonly LinkedList<DisplayQueueThis> s_Queue = new LinkedList<DisplayQueueThis>();

		/// <summary>
		/// Raised when an item is queued into an empty queue.
		/// </summary>
		public static event DisplayQueueNotEmptyEventHandler OnQueueNotEmpty;

		[System.ThreadStatic]
		private static bool s_IgnoreForThisThread;

		/// <summary>What this thread queues from now on is dropped (a thread that evaluates for a step debugger: the UI thread shows its results itself).</summary>
		public static void IgnoreForThisThread()
		{
			s_IgnoreForThisThread = true;
		}

		internal static void Add(DisplayQueueThis item)
		{
			if (s_IgnoreForThisThread)
				return;
			bool wasEmpty;
			lock (s_Lock)
			{
				wasEmpty = s_Queue.Count == 0;
				s_Queue.AddLast(item);
			}
			if (wasEmpty)
			{
				DisplayQueueNotEmptyEventHandler handler = OnQueueNotEmpty;
				if (handler != null)
					handler();
			}
		}

		/// <summary>Queues item.NotifyOnIdle to run at the next display (047's refreshers).</summary>
		public static void Add(INotifyOnIdle item)
		{
			new DisplayQueueThis(item.NotifyOnIdle, item);
		}

		/// <summary>True while items wait to be run.</summary>
		public static bool HasItems
		{
			get
			{
				lock (s_Lock)
					return s_Queue.Count > 0;
			}
		}

		/// <summary>
		/// Runs the queued items until the queue is empty.
		/// </summary>
		public static void DisplayAll()
		{
			while (true)
			{
				DisplayQueueThis item;
				lock (s_Lock)
				{
					if (s_Queue.Count == 0)
						return;
					item = s_Queue.First.Value;
					s_Queue.RemoveFirst();
				}
				item.Display();
			}
		}

		/// <summary>
		/// One step of an idle handler: runs the items queued before the call; items they queue
		/// wait for the next step (or DisplayAll).
		/// </summary>
		public static void StepCurrentThreadCursor()
		{
			DisplayQueueThis last;
			lock (s_Lock)
			{
				if (s_Queue.Count == 0)
					return;
				last = s_Queue.Last.Value;
			}
			while (true)
			{
				DisplayQueueThis item;
				lock (s_Lock)
				{
					if (s_Queue.Count == 0)
						return;
					item = s_Queue.First.Value;
					s_Queue.RemoveFirst();
				}
				item.Display();
				if (item == last)
					return;
			}
		}

		/// <summary>
		/// Drops the queued items whose action belongs to owner, for example when the owner is
		/// closed.
		/// </summary>
		public static void RemoveAllWithOwner(object owner)
		{
			lock (s_Lock)
			{
				LinkedListNode<DisplayQueueThis> node = s_Queue.First;
				while (node != null)
				{
					LinkedListNode<DisplayQueueThis> next = node.Next;
					if (node.Value.Owner == owner)
						s_Queue.Remove(node);
					node = next;
				}
			}
		}

		/// <summary>
		/// Drops every queued item without running it.
		/// </summary>
		public static void DisplayClearFreshStart()
		{
			lock (s_Lock)
				s_Queue.Clear();
		}
	}
}
