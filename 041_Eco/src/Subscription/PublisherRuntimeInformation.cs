using System.Collections.Generic;
using Eco.Services;

namespace Eco.Subscription
{
	/// <summary>
	/// Runtime information about one <see cref="Publisher"/>: its subscriber counts, the calls
	/// made to it and, when the depth allows, information about each live subscriber.
	/// </summary>
	public class PublisherRuntimeInformation : EcoRuntimeInformation
	{
		/// <summary>
		/// Position of the publisher in the PublisherList that reported it (the member index for
		/// a list of per-member publishers).
		/// </summary>
		public int Index = 0;

		public int SubscriberCount = 0;
		public int SubscriberAliveCount = 0;
		public int SubscriberActiveCount = 0;

		/// <summary>
		/// Hash codes of the active subscribers, and of those that are alive but not active.
		/// </summary>
		public List<int> SubscriberActiveHashes = null;
		public List<int> SubscriberAliveButNotActiveHashes = null;

		public int AddSubscriptionCalls = 0;
		public int AddSubscriptionCallsForExistingSubscriber = 0;
		public int RemoveSubscriptionCalls = 0;

		/// <summary>
		/// One entry per live subscriber that could report about itself; an entry is null when
		/// the subscriber returned no SubscriberRuntimeInformation.
		/// </summary>
		public List<SubscriberRuntimeInformation> subscriberRuntimeInformation = new List<SubscriberRuntimeInformation>();

		#region IDispose
		private bool disposedValue = false;

		protected override void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					if (this.subscriberRuntimeInformation != null)
					{
						foreach (var item in this.subscriberRuntimeInformation)
						{
							item?.Dispose();
						}
						this.subscriberRuntimeInformation.Clear();
						this.subscriberRuntimeInformation = null;
					}
				}
				disposedValue = true;
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
