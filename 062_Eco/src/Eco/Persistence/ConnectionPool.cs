using System.Collections.Generic;
using Eco.Persistence.Connection;

namespace Eco.Persistence
{
	using System;
	using System.Threading;

	/// <summary>
	/// Hands out databases from m_Owner, capping checked-out ones at MaxOpenConnections and keeping
	/// at most EffectiveMaxPoolConnections idle; all state changes happen under lock(this).
	/// </summary>
	public class ConnectionPool
	{
		private bool _OnlyOneDBConnectionPerThreadMode = false;
		/// <summary>
		/// ThreadStatic, so each thread has its own active database and use count while the
		/// per-thread mode is on, even though the flag itself is per pool.
		/// </summary>
		[ThreadStatic]
		private static IDatabase _OnlyOneDBConnectionPerThreadModeActiveDB;
		[ThreadStatic]
		private static int _OnlyOneDBConnectionPerThreadModeActiveDBUseCount;
		
		public void EnterOnlyOneDBConnectionPerThreadMode()
		{
			_OnlyOneDBConnectionPerThreadMode=true;
		}
		public ConnectionPool(PersistenceMapperDb owner)
		{
			// having a database Owner is workable for the intended scenario. But it seems weird to have one
			// object component being the owner of another. An alternative would be to pass a MakeDatabase method only
			// We need the owner only to MakeDatabase when necessary.
			m_Owner = owner;
		}

		private PersistenceMapperDb m_Owner;
		private int m_MaxOpenConnections = 1;

		public int MaxOpenConnections
		{
			get { return m_MaxOpenConnections; }

			set { m_MaxOpenConnections = value; }
		}

		private int m_MaxPoolConnections = 1;


		public int MaxPoolConnections
		{
			get { return m_MaxPoolConnections; }

			set { m_MaxPoolConnections = value; }
		}

		private int EffectiveMaxPoolConnections
		{
			get
			{
				// if we run in a designer, any pooled connections will never be disposed because the designers Pool will not be instatiated, but the pooled instance in the runtime.
				// to prevent this, we never pool connections when a designer is involved
				if (m_Owner.Site != null)
					return 0;

				return MaxPoolConnections;
			}
		}

		private readonly Queue<IDatabase> m_Pool = new Queue<IDatabase>();

		private readonly List<IDatabase> m_UsedConnections = new List<IDatabase>();


		private int m_Waiters;

		/// <summary>
		/// Aquire a single and closed database. This method will not return before MaxPoolConnections are open and
		/// another thread has called ReturnDatabaseConnection in turn.
		/// </summary>
		public IDatabase RetrieveClosedDatabaseConnection(bool exclusive)
		{
			lock (this)
			{
                // In per-thread mode a thread re-entering gets the same database back and only
                // bumps the use count; the exclusive check is skipped on this path.
                if (_OnlyOneDBConnectionPerThreadMode && _OnlyOneDBConnectionPerThreadModeActiveDB!=null)
                {                    
                    _OnlyOneDBConnectionPerThreadModeActiveDBUseCount++;
                    return _OnlyOneDBConnectionPerThreadModeActiveDB;
                }

                IDatabase db = null;
				if (exclusive && m_UsedConnections.Count > 0)
					throw new InvalidOperationException(PersistenceStringRes.sDatabaseAlreadyBusy);
				// The loop prefers a pooled database, then a new one while under
				// MaxOpenConnections, else waits; it re-checks after waking because a pulse gives
				// no guarantee that a slot is still free.
				while (db == null)
				{
					if (m_Pool.Count > 0)
						db = m_Pool.Dequeue();
					else if (m_UsedConnections.Count < MaxOpenConnections)
						db = m_Owner.MakeDatabase();
					else
					{
						m_Waiters++;
						// Monitor.Wait releases the lock, so ReturnDatabaseConnection can run and
						// pulse; m_Waiters tells it whether pulsing is needed.
						Monitor.Wait(this);
						m_Waiters--;
					}
				}

				if (m_UsedConnections.Contains(db))
					throw new InvalidOperationException("Internal error, connection already in use");

				m_UsedConnections.Add(db);

                // Count starts at 1 for this first retrieval; each matching return decrements it.
                if (_OnlyOneDBConnectionPerThreadMode)
                {
                    _OnlyOneDBConnectionPerThreadModeActiveDBUseCount = 1;
                    _OnlyOneDBConnectionPerThreadModeActiveDB = db;
                }

                return db;
			}
		}

		/// <summary>
		/// Aquire a single and open database. This method will not return before MaxPoolConnections are open and
		/// another thread has called ReturnDatabaseConnection in turn.
		/// </summary>
		public IDatabase RetrieveDatabaseConnection(bool exclusive)
		{
			IDatabase db = RetrieveClosedDatabaseConnection(exclusive);
			if (!db.Connected)
			{
				try
				{
					db.Open();
				}
				catch
				{
					// A database that failed to open is destroyed rather than pooled, and its slot
					// is freed before the exception propagates.
					ReturnDatabaseConnection(db, true);
					throw;
				}
			}
			return db;
		}

		public void ReturnDatabaseConnection(IDatabase database)
		{
			ReturnDatabaseConnection(database, false);
		}

        		public void ReturnDatabaseConnection(IDatabase database, bool destroy)
		{
			if (database == null) throw new ArgumentNullException("database");

			lock (this)
			{               
                // Only the last of the nested returns on this thread gets past here; the shared
                // database is then always destroyed, never pooled.
                if (_OnlyOneDBConnectionPerThreadMode && _OnlyOneDBConnectionPerThreadModeActiveDB!=null) 
                {                    
                    _OnlyOneDBConnectionPerThreadModeActiveDBUseCount--;
                    if (_OnlyOneDBConnectionPerThreadModeActiveDBUseCount > 0)
                        return;
                    
                    _OnlyOneDBConnectionPerThreadModeActiveDB = null;
                    destroy = true;
                }


				// Returning while a query is still active throws, and the database stays counted
				// as in use.
				if (!string.IsNullOrEmpty(database.CheckQueryStatus()))
					throw new InvalidOperationException(database.CheckQueryStatus());


				int index = m_UsedConnections.IndexOf(database);
				if (index == -1)
					throw new ArgumentException(PersistenceStringRes.sDatabaseNotFromPool);

				m_UsedConnections.RemoveAt(index);
				// A database still in a transaction is discarded so an unfinished transaction
				// never reaches the next caller from the pool.
				if (database.InTransaction) // Throw it away - the Db apparently wasn't finalized in its usage
				{
					m_Owner.ReturnDatabase(database);
					if (m_Waiters > 0)
						Monitor.Pulse(this);
					return;
				}
				// With an owner Site set, the effective limit is 0, so every returned database is
				// discarded.
				if (m_Pool.Count < EffectiveMaxPoolConnections && !destroy)
					m_Pool.Enqueue(database);
				else
					m_Owner.ReturnDatabase(database);

				// One pulse wakes one waiter, matching the one slot freed by this return.
				if (m_Waiters > 0)
					Monitor.Pulse(this);
			}
		}

		public void CloseConnections(bool force)
		{
			lock (this)
			{
                // Clears only the calling thread's per-thread state; other threads keep theirs.
                if (_OnlyOneDBConnectionPerThreadMode)
                {                    
                    _OnlyOneDBConnectionPerThreadModeActiveDB = null;
                    _OnlyOneDBConnectionPerThreadModeActiveDBUseCount = 0;
                }

				while (m_Pool.Count > 0)
					m_Owner.ReturnDatabase(m_Pool.Dequeue());
				// Without force, databases still checked out stay counted and are returned
				// normally later.
				if (force)
				{
					foreach (var db in m_UsedConnections)
						m_Owner.ReturnDatabase(db);
					m_UsedConnections.Clear();
				}
			}
		}
	}
}
