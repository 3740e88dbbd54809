/*
 * Runs an update callback inside a COM+ transaction. If the caller already has one, the databases
 * join it for the callback; otherwise TransactionUtil starts its own transaction.
 */
using System.EnterpriseServices;
using Eco.Persistence.Connection;

namespace Eco.Persistence
{
	/// <summary>
	/// Transaction manager that runs operations in an Enterprise Services transaction.
	/// </summary>
	public class DistributedTransactionManager : ITransactionManager
	{
		TransactionUtil transactionUtil = new TransactionUtil();
		
		#region ITransactionManager Members

        void ITransactionManager.PerformOperationInTransaction(object operationParams, ITransactionable callback,
			IDatabaseCollection databases)
		{
			if (ContextUtil.IsInTransaction)
			{
                transactionUtil.EnlistDatabases(databases, (ITransaction)ContextUtil.Transaction);
				callback.PerformUpdate(operationParams);
                // Passing null detaches the databases from the caller's transaction once the
                // callback has run.
                transactionUtil.EnlistDatabases(databases, null);
			}
			else
				transactionUtil.PerformUpdateInTransaction(operationParams, callback, databases);
		}

		#endregion

	}
}
