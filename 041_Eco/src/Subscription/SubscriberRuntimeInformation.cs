using Eco.Services;

namespace Eco.Subscription
{
	/// <summary>
	/// Runtime information about one subscriber, as collected by
	/// <see cref="Publisher.GetRuntimeInformation"/>.
	/// </summary>
	public class SubscriberRuntimeInformation : EcoRuntimeInformation
	{
		/// <summary>
		/// Number of publishers the subscriber is currently subscribed to.
		/// </summary>
		public int SubscribingToPublishersCount = 0;
	}
}
