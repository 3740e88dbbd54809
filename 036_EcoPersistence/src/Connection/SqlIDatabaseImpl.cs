/*
 * Adapts the shared ADO.NET database layer to SQL Server and SQL Server Compact connections. Table
 * listing reads the connection's TABLES schema collection. Command text has its parameters
 * converted to the @ prefix. COM+ transactions are enlisted on the SqlConnection, and any other
 * transaction object goes to the base class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Connection
{
	public sealed class SqlIDatabaseImpl : Ado2IDatabaseImpl
	{
        public SqlIDatabaseImpl( DbConnection connection, SqlDatabaseConfig config)
            : base(connection, config) { }

		public override IList<string> AllTableNames(string pattern)
		{
			EnsureConnected();
			IList<string> ret = new List<string>();
			// Restriction slots are catalog, owner, table name and table type. Only the table name
			// slot is filled, and only from a non-empty pattern.
			string[] restictions = { null, null, null, "BASE TABLE" };
			if (pattern.Length > 0) restictions[2] = pattern;

		    DataTable schemaResult;

            // SQL Server Compact gets the unrestricted collection, which is filtered here by an
            // exact, case-insensitive name match. The loop runs backwards so that removing a row
            // does not skip the next one.
            if(Connection is SqlCeConnection){
                schemaResult = Connection.GetSchema("TABLES");
                for (int i = schemaResult.Rows.Count - 1; i >= 0; --i)
                {
                    var row = schemaResult.Rows[i];
                    if (!String.IsNullOrEmpty(pattern) && (row["TABLE_NAME"] as String).ToLower() != pattern.ToLower())
                        schemaResult.Rows.Remove(row);
                }
            }else schemaResult = Connection.GetSchema("TABLES", restictions);

		    foreach (DataRow row in schemaResult.Rows)
			{
				ret.Add((string)row["TABLE_NAME"]);
			}
			return ret;
		}

		protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
		{
			return ConvertParametersToAtPrefix(commandText, parameters);
		}


		protected override void InternalEnlistInTransaction(object transaction)
		{
            if ((transaction is System.EnterpriseServices.ITransaction))
                (Connection as SqlConnection).EnlistDistributedTransaction((System.EnterpriseServices.ITransaction)transaction);
            else
                base.InternalEnlistInTransaction(transaction);
        }
    }
}
