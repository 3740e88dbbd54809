using System;

namespace Eco.Handles
{
	/// <summary>
	/// Creating an instance queues the action on the display queue; it runs at the next
	/// DisplayQueue.DisplayAll.
	/// </summary>
	public sealed class DisplayQueueThis
	{
		private readonly Action m_Action;
		private readonly object m_Owner;

		public DisplayQueueThis(Action action)
		{
			if (action == null)
				throw new ArgumentNullException("action");
			m_Action = action;
			DisplayQueue.Add(this);
		}

		/// <summary>Queues the action for the given owner (DisplayQueue.RemoveAllWithOwner drops it).</summary>
		public DisplayQueueThis(Action action, object owner) : this(action)
		{
			m_Owner = owner;
		}

		/// <summary>The object the action belongs to (its target), or null for a static action.</summary>
		public object Owner
		{
			get { return m_Owner ?? m_Action.Target; }
		}

		internal void Display()
		{
			m_Action();
		}
	}
}
