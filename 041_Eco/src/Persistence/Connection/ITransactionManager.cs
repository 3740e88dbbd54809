/*
 * Runs a transactionable callback with a context object over a database collection.
 */
namespace Eco.Persistence.Connection
{
    public interface ITransactionManager
    {
        void PerformOperationInTransaction(object context, ITransactionable callback,IDatabaseCollection databases);
    }
}
