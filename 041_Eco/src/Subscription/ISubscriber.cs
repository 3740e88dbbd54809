using System;
namespace Eco.Subscription
{
	/// <summary>
	/// A Subscriber may receive events through the Publisher interface
	/// </summary>
	public interface ISubscriber
	{
		/// <summary>
		/// Receiver method for event propagation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		bool Receive(object sender, EventArgs e);
		/// <summary>
		/// "dirty" flag indicating if a refresh has occured since last event
		/// </summary>
		/// <returns></returns>
		bool IsActive();


		/// <summary>
		/// HashKey gives each subscriber a number for hashing, so keep it fixed for as long as the
		/// subscriber is registered.
		/// </summary>
		int HashKey { get; }
	}
}
