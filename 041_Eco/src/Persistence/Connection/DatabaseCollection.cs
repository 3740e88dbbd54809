/*
 * Maps names to IDatabase instances in a Hashtable and carries an optional transaction manager;
 * HandlesTransactions is true only when the constructor received a non-null manager.
 */
using System.Collections.Generic;
using System.Collections;

namespace Eco.Persistence.Connection
{
	/// <summary>
	/// A collection of instances that implements <see cref="IDatabase"/>
	/// </summary>
	public class DatabaseCollection : IDatabaseCollection, IEnumerable
	{
		private ITransactionManager m_TransactionManager;

		public IDatabase GetDatabase(string name)
		{
			// Returns null for an unknown name.
			return m_InternalList[name] as IDatabase;
		}

		public void Add(IDatabase db, string name)
		{
			// Assigning through the indexer replaces any database already stored under the same
			// name.
			m_InternalList[name] = db;
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates only the databases, in Hashtable order, which is unspecified.
			return m_InternalList.Values.GetEnumerator();
		}

		public IList<string> GetNames()
		{
			List<string> names = new List<string>();

			foreach (string key in m_InternalList.Keys)
				names.Add(key);

			return names;
		}

		public bool HandlesTransactions
		{
			get
			{
				return TransactionManager != null;
			}
		}

		public ITransactionManager TransactionManager
		{
			get
			{
				return m_TransactionManager;
			}
		}

		public DatabaseCollection(ITransactionManager transactionManager)
		{
			this.m_TransactionManager = transactionManager;
		}

		private Hashtable m_InternalList = new Hashtable();
	}
}
