using System.EnterpriseServices;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Connection
{
    /// <summary>
    /// Implementation of IDatabase for Oracle.
    /// </summary>
    public sealed class OracleIDatabaseImpl : Ado2IDatabaseImpl
    {
        /// <summary>
        /// Creates a new instance of OracleIDatabaseImpl.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="config">The configuration for this database.</param>
        public OracleIDatabaseImpl(DbConnection connection, SqlDatabaseConfig config) : base(connection, config)
        {
        }

        /// <summary>
        /// Returns all table names for a specific pattern.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns>All table names for a specific pattern.</returns>
        public override IList<string> AllTableNames(string pattern)
        {
            // GetSchema needs an open connection, so connect before querying the schema.
            EnsureConnected();
            IList<string> result = new List<string>();
            // Oracle's TABLES schema takes owner then table name; index 1 restricts by table name
            // and the owner stays open.
            var restrictions = new string[2];
            // An empty pattern leaves the restriction null, which lists every table; a null
            // pattern throws here.
            if (pattern.Length > 0) restrictions[1] = pattern;
            DataTable oleTables = Connection.GetSchema("TABLES", restrictions);
            foreach (DataRow row in oleTables.Rows)
            {
                string tableName = (string)row["TABLE_NAME"];
                string tableType = (string)row["TYPE"];
                // Keeps only rows typed "User", dropping system tables from the list.
                if (tableType == "User")
                    result.Add(tableName);
            }
            return result;
        }

        /// <summary>
        /// Handles command parameters.
        /// </summary>
        /// <param name="commandText">The command text.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The converted command text.</returns>
        protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
        {
            // Unused parameters are removed first so the colon conversion only sees parameters the
            // text actually references.
            RemoveUnusedVariables(commandText, parameters);

            return ConvertParametersToColonPrefix(commandText, parameters);
        }

        /// <summary>
        /// Enlists the connection in a transaction.
        /// </summary>
        /// <param name="transaction">Transaction to enlist in.</param>
        protected override void InternalEnlistInTransaction(object transaction)
        {
            // A COM+ ITransaction goes to Oracle's distributed enlistment; any other transaction
            // object is left to the base class.
            if (transaction is ITransaction)
                (Connection as OracleConnection).EnlistDistributedTransaction((ITransaction)transaction);
            else
                base.InternalEnlistInTransaction(transaction);
        }
    }
}
