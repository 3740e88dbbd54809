/*
 * Gives an ADO.NET persistence mapper its database connection, either from a DbConnection assigned
 * to it or from a ConnectionString, in which case it builds its own connection of the type
 * ConnectionType returns. EffectiveConnection decides which source is in force and refuses to run
 * when both are set. MakeDatabase hands the effective connection to the first caller and marks it
 * busy. Any caller that arrives while it is busy gets a separate copy of the connection.
 * ReturnDatabase reverses this: it disposes copies and closes and releases the shared connection,
 * unless the Disposed handler has recorded that the assigned connection was already disposed.
 */
using System;
using System.Data.Common;
using System.ComponentModel;

using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Globalization;

using Eco.ObjectRepresentation;
using Eco.DataRepresentation;
using Eco.Persistence.Configuration;

namespace Eco.Persistence
{
	/// <summary> An ADO-specific PersistenceMapper base class </summary>
    public abstract class PersistenceMapperAdo2 : PersistenceMapperDb, IAutoHookable
	{
		#region IAutoHookable Members
		bool IAutoHookable.CanHookup(System.ComponentModel.Component component)
		{
			// The component's runtime type must equal ConnectionType exactly, so an instance of a
			// subclass of that type is not hooked up. Hookup also happens only while no connection
			// is assigned.
			Type connType = ConnectionType();
			return (DbConnection == null && component.GetType() == connType);
		}

		void IAutoHookable.AutoHookup(System.ComponentModel.Component component)
		{
            // A component that is not a DbConnection becomes null through the as cast. The
            // assignment still goes through the DbConnection setter.
            DbConnection = component as DbConnection;
		}

		bool IAutoHookable.IsHookedUpTo(System.ComponentModel.Component component)
		{
			return (component != null && component.Equals(DbConnection));
		}
		#endregion IAutoHookable Members

		public PersistenceMapperAdo2()
		{
			ConnectionType();
			// Matches the DefaultValue(30) attribute on CommandTimeout.
			CommandTimeout = 30;
		}

		/// <summary>
		/// Convenience method for checking database connection to work with DbConnection
		/// or ConnectionString methods and properties of a Ecos PersistenceMapper.
		/// </summary>
		[Browsable(false)]
		public override bool HasConnection
		{
			get
			{
				// Goes through EffectiveConnection, so this check can throw when both sources are
				// set, and it can create the internal connection.
				return (EffectiveConnection != null);
			}
		}

		#region NewConnection
		/// <summary>Contain sufficient information to connect a data source with the specified provider</summary>
		/// <remarks>
		/// <p>A ConnectionString can either be a .Net or OleDb style connectionstring.
		/// </p></remarks>
		/// <value>.Net connection string</value>
		[DefaultValue("")]
        [SettingsBindable(true)]
        [LocalizableCategory("Eco.Persistence.PersistenceStringRes", "sCategoryPersistence")]
        public virtual string ConnectionString
		{
			get { return m_ConnectionString; }
			set 
			{
				EnsureNotActive();
				m_ConnectionString = value;
			}
		}
		#endregion NewConnection
		
		#region Connection
        /// <summary> Retrieves the connection in effect, from DbConnection or ConnectionString. </summary>
        protected DbConnection EffectiveConnection
		{
			get
			{
				// An empty ConnectionString counts as unset here, just as null does.
				if (DbConnection != null && !string.IsNullOrEmpty(ConnectionString))
					throw new InvalidOperationException("Both Connection and ConnectionString can't be set in a PersistenceMapper");

				if (DbConnection != null)
				{
                    // Once an assigned connection exists, any connection built earlier from the
                    // string is unhooked and disposed, so only one of them stays alive.
                    if (m_InternalConnection != null)
                    {
                        m_InternalConnection.Disposed -= ConnectionDisposedEventHandler;
                        m_InternalConnection.Dispose();
                        m_InternalConnection = null;
                    }
                    return DbConnection;
                }
				else if (!string.IsNullOrEmpty(ConnectionString))
				{
					if (m_InternalConnection == null)
					{
                        m_InternalConnection = Activator.CreateInstance(ConnectionType()) as DbConnection;
                        m_InternalConnection.Disposed += ConnectionDisposedEventHandler;
                    }
					// The string is copied only while the connection is closed. An open connection
					// keeps its old string until it is closed and this getter runs again.
					if (m_InternalConnection.State == System.Data.ConnectionState.Closed && m_InternalConnection.ConnectionString != ConnectionString)
						m_InternalConnection.ConnectionString = ConnectionString;

					return m_InternalConnection;
				}
				else
					return null;
			}
		}


        /// <summary>
        /// Supplied by the concrete provider. Its result is matched during hookup and instantiated
        /// when only a connection string is given.
        /// </summary>
        protected abstract Type ConnectionType();
		#endregion Connection

		[DefaultValue(30)]
		public int CommandTimeout {get;set;}

		#region Internal fields

		/// <summary>
		/// Set by ConnectionDisposedEventHandler when the assigned connection is disposed, and
		/// cleared whenever a new connection is assigned.
		/// </summary>
		private bool m_ConnectionDisposed = false; 
		/// <summary>
		/// True while MakeDatabase has handed out the effective connection itself and
		/// ReturnDatabase has not yet released it.
		/// </summary>
		private bool m_ConnectionBusy = false; 

		private DbConnection m_DbConnection = null;
        protected DbConnection DbConnection
		{
			get 
			{
				return m_DbConnection;
			}
			set 
			{
				EnsureNotActive();

				if (m_DbConnection != null)
					m_DbConnection.Disposed -= ConnectionDisposedEventHandler;

				m_DbConnection = value;
				if (m_DbConnection != null)
					m_DbConnection.Disposed += ConnectionDisposedEventHandler;

				m_ConnectionDisposed = false;
			}
		}

		private void ConnectionDisposedEventHandler(object sender, System.EventArgs e)
		{
			// The handler is attached to the internal connection as well, but only the assigned
			// DbConnection sets the flag.
			if (sender == DbConnection)
				m_ConnectionDisposed = true;
		}

		private System.Data.Common.DbConnection m_InternalConnection = null;
		private string m_ConnectionString = string.Empty;
		#endregion Internal fields

		#region Misc

		/// <summary>
		/// Make the actual database appropriate to the persistence that is being used.
		/// </summary>
        protected internal override Eco.Persistence.Connection.IDatabase MakeDatabase()
		{
			DbConnection conn = EffectiveConnection;
			if (conn == null)
				throw new InvalidOperationException(PersistenceStringRes.sConnectionNotSetInPMapper);
			// Locking on the connection makes checking and setting the busy flag a single step for
			// concurrent callers.
			lock (conn)
			{
				DbConnection newConn = null;
				// Example: two overlapping calls. The first gets conn and sets busy. The second
				// gets a clone, or a new instance of the same runtime type with the same
				// connection string.
				if (m_ConnectionBusy)
				{
					if (conn is ICloneable)
						newConn = (DbConnection)((ICloneable)conn).Clone();
					else
					{
						newConn = (DbConnection)Activator.CreateInstance(conn.GetType());
						newConn.ConnectionString = conn.ConnectionString;
					}
				}
				else
				{
					m_ConnectionBusy = true;
					newConn = conn;
				}

                var idb = InternalCreateIDatabase(newConn, this.SqlDatabaseConfig);
                // The timeout is applied only when the database object is an Ado2IDatabaseImpl.
                if(idb is Ado2IDatabaseImpl)
                    (idb as Ado2IDatabaseImpl).CommandTimeout = CommandTimeout;

                return idb;
			}
		}

		/// <summary>
		/// Handles the task to return the database connection to its initial state after use.
		/// </summary>
		protected internal override void ReturnDatabase(IDatabase database)
		{
			if (database == null)
				throw new ArgumentNullException("database");
			if (database.DbConnection != EffectiveConnection)
			{
				// In this case, this mapper doesn't own the connection
				database.DisposeConnection();
			}
			else
			{
				// If the assigned connection has been disposed, it is not closed, and the busy
				// flag stays as it was.
				if (!m_ConnectionDisposed)
				{
					database.Close();
					m_ConnectionBusy = false;
				}
			}
		}

        /// <summary>
        /// Implemented by each provider to wrap a connection, whether shared or copied, in its
        /// IDatabase.
        /// </summary>
        protected abstract Eco.Persistence.Connection.IDatabase InternalCreateIDatabase(System.Data.Common.DbConnection connection, Eco.Persistence.Configuration.SqlDatabaseConfig config);
        #endregion Misc

    }
}
