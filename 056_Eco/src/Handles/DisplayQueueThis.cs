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

		public DisplayQueueThis(Action action)
		{
			if (action == null)
				throw new ArgumentNullException("action");
			m_Action = action;
			DisplayQueue.Add(this);
		}

		/// <summary>The object the action belongs to (its target), or null for a static action.</summary>
		public object Owner
		{
			get { return m_Action.Target; }
		}

		internal void Display()
		{
			m_Action();
		}
	}
}
