using Eco.Ocl.Impl;
using Eco.Subscription;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// What an OCL operation gets when it is evaluated: the nodes of its arguments (Values[0] is
	/// the value it is called on), the node that takes its result, and the subscribers that the
	/// evaluation subscribes with, so that the result is recalculated when what it was computed
	/// from changes.
	/// </summary>
	public interface IOclOperationParameters
	{
		/// <summary>
		/// The argument nodes; their Element is the value of the argument.
		/// </summary>
		OclNode[] Values { get; }

		/// <summary>
		/// The node the operation sets its result on.
		/// </summary>
		OclNode Result { get; }

		/// <summary>
		/// ValueChangeSubscriber is told when a value read changes; ResubscribeSubscriber when what
		/// the expression reaches changes.
		/// </summary>
		SubscriberPair SubscriberBlock { get; }
	}
}
