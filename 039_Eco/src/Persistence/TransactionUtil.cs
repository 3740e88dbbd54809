using System;
using System.EnterpriseServices;
using System.Runtime.InteropServices;
using Eco.Persistence.Connection;

namespace Eco.Persistence
{
	/// <summary>
	/// This class is just a workaround to make serviced components which is only
	/// recognized as such when directly inherited from ServicedComponent.
	/// </summary>
    [Guid("26AFFDE6-6851-4FC4-8901-D32932933AD6")]
    [System.EnterpriseServices.Transaction(TransactionOption.Required)]
    [ComVisible(true)]
    public class TransactionUtil : ServicedComponent
	{
		/// <summary>
		/// Enlist all databases in transaction
		/// If a database doesn't support transactions, an exception is thrown
		/// </summary>
		public void EnlistDatabases(IDatabaseCollection databases, ITransaction tx)
		{
			// Every database must be able to take part. The first one that can't stops enlistment
			// with an exception, and databases enlisted before it stay enlisted.
			foreach (IDatabase database in databases)
			{
				IDistributedTransactionParticipant resourceManager = database as IDistributedTransactionParticipant;
				if (resourceManager != null)
				{
					resourceManager.EnlistInTransaction(tx);
				}
				else
				{
					throw new InvalidOperationException(PersistenceStringRes.sConnectionDoesntSupportInterface);
				}
			}
		}

		/// <summary>
		/// Performs the update in the transaction of this component and completes or aborts it
		/// </summary>
		public void PerformUpdateInTransaction(object operationParams, ITransactionable callback, IDatabaseCollection databases)
		{
			// The callback's result decides the vote: true completes the transaction, false aborts
			// it. Any exception aborts it and is thrown again.
			try 
			{
				EnlistDatabases(databases, (ITransaction)ContextUtil.Transaction);
				if (callback.PerformUpdate(operationParams))
					ContextUtil.SetComplete();
				else
                    ContextUtil.SetAbort();
			}
			catch
			{
				ContextUtil.SetAbort();
				EnlistDatabases(databases, null);
				throw;
			}
			// Passing null releases the databases from the transaction. This step also runs before
			// an exception is thrown again.
			EnlistDatabases(databases, null);
		}
	}
}
