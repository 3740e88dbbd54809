using System;
using System.Collections;
using Eco.Persistence.Connection;

namespace Eco.Persistence
{
	public class LocalTransactionManager : ITransactionManager
	{
		#region ITransactionManager Members

		/// <summary>
		/// Databases already in a transaction are left for their own party to finish; only the ones
		/// started here are committed or rolled back.
		/// </summary>
		void ITransactionManager.PerformOperationInTransaction(object context, ITransactionable callback, IDatabaseCollection databases)
		{
			if (callback == null) throw new ArgumentNullException("callback");
			object localContext = null;
			StartTransaction(out localContext, databases);
			try
			{
				// A false result from PerformUpdate means a rollback with no exception to the
				// caller.
				if (callback.PerformUpdate(context))
					CommitTransaction(localContext, databases);
				else
					RollbackTransaction(localContext, databases);
			}
				// it seems better not to be strict here: catch(Exception).
				// If the RollbackTransaction in the update was successful, and is the reason the change was aborted
				// why should we throw up here, since everything is in the state as we want it to be?
				// We are currently not inside the initial lock.
			catch (Exception)
			{
				// A failing rollback is swallowed so the original exception from the update or
				// commit is the one rethrown.
				try
				{
					RollbackTransaction(localContext, databases);
				}
					// Fallback is to throw up, that the transaction was aborted.
				catch {}
				throw;
			}
		}

		#endregion

		private static void StartTransaction(out object transactionContext, IDatabaseCollection databases)
		{
            // Keys are databases that were already in a transaction before this call; a null
            // lookup means this manager started it.
            var localTransactionContext = new Hashtable();
            transactionContext = localTransactionContext;
            foreach (IDatabase db in databases)
            {
                if (db.InTransaction)
                    localTransactionContext[db] = db; // transaction started by another party, dont try to RollBack,Commit.
                else
                    db.StartTransaction();
            }
		}

		/// <summary>
		/// This assumes that UpdateData has failed, and we want to abort.
		/// If any one exception is thrown from RollbackTransaction, we assume this takes precedence, i.e. we stop. and rethrow the exception.
		/// Therefore, some of the participating databases might have voted commit instead of rollback, so the state is out of sync.
		/// Since if a rollback fails, the databases are toast anyway, this seems like the best we can do.
		/// </summary>
		/// <param name="transactionContext"></param>
		/// <param name="databases"></param>
		private static void RollbackTransaction(object transactionContext, IDatabaseCollection databases)
		{
			Exception exception = null;

        var localTransactionContext = transactionContext as Hashtable;
        bool throwOnFirstFailure=false;
        int count = 0;
        foreach (IDatabase db in databases)
        {
            // Ends true only when the collection is empty, because it is overwritten on each pass;
            // it stays true after the loop exactly when count is 0.
            throwOnFirstFailure = (count == 0);
            count++;
        }

        foreach (IDatabase db in databases)
        {
            if (localTransactionContext[db] == null)
            {
                try
                {
                    db.RollBack();
                }
                catch (Exception ex)
                {
                    // Otherwise rollback continues over the remaining databases and the last
                    // failure is thrown at the end.
                    if (throwOnFirstFailure)
                        throw;
                    exception = ex;
                }
            }
        }
         
        if (exception != null)
            throw exception;
		}

		/// <summary>
		/// This assumes everything is hunky dory and we can go ahead and commit. However, the first attempt to
		/// commit that throws an exception is a show stopper. Since some of the databases might have committed (and thereby closed
		/// and cleared) their transactions some of them will be rolled back and some comitted. But what else can we do? Since they
		/// have promissed to make a commit and been granted the okay, (all of them) there is no more nice way to roll back.
		/// </summary>
		/// <param name="transactionContext"></param>
		/// <param name="databases"></param>
		private static void CommitTransaction(object transactionContext, IDatabaseCollection databases)
		{
			Exception exception = null;

        var localTransactionContext = transactionContext as Hashtable;
           
        foreach (IDatabase db in databases)
        {
            if (localTransactionContext[db] == null)
            {
                try
                {
                    // After the first failed commit, remaining databases are rolled back instead;
                    // e.g. with three databases and the second failing, the first stays committed
                    // and the third is rolled back.
                    if (exception == null)
                    {
                        db.Commit();
                    }
                    else
                        db.RollBack();
                }
                catch (Exception ex)
                {
                    // Only the last failure is kept and rethrown; earlier ones are lost.
                    exception = ex;
                }
            }
        }

        if (exception != null)
        {
            throw exception;
        }
		}
	}
}
