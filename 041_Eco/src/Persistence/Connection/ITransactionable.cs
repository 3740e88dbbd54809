/*
 * A callback that performs an update from untyped parameters and returns a boolean outcome.
 */
namespace Eco.Persistence.Connection
{
	public interface ITransactionable
	{
		bool PerformUpdate(object operationParams);
	}
}
