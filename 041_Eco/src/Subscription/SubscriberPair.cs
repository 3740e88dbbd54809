namespace Eco.Subscription
{
	/// <summary>
	/// The two subscribers that an evaluation subscribes with: ValueChangeSubscriber is told
	/// when the result may have changed, ResubscribeSubscriber when the subscriptions themselves
	/// must be rebuilt (for example because a condition that chose a branch changed).
	/// Either may be null when the caller does not want that kind of notification.
	/// </summary>
	public class SubscriberPair
	{
		private readonly ISubscriber m_ValueChangeSubscriber;
		private readonly ISubscriber m_ResubscribeSubscriber;

		public SubscriberPair(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
		{
			m_ValueChangeSubscriber = valueChangeSubscriber;
			m_ResubscribeSubscriber = resubscribeSubscriber;
		}

		public ISubscriber ValueChangeSubscriber
		{
			get { return m_ValueChangeSubscriber; }
		}

		public ISubscriber ResubscribeSubscriber
		{
			get { return m_ResubscribeSubscriber; }
		}
	}
}
