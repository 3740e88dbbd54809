/*
 * Lists a SQL Server database's base table names and rewrites command parameters into the
 * @-prefixed form, on top of the shared ADO.NET database layer. Table names come from the
 * connection's TABLES schema collection. For a SqlClient connection the server filters them, and
 * for a SQL Server Compact connection the rows are filtered in code.
 */
using System;
using System.Collections.Generic;
using Eco.Persistence.Configuration;
using System.Data;
using System.Data.Common;
using Eco.Persistence;

namespace Eco.Persistence.Connection
{
  public sealed class SqlIDatabaseImpl : Ado2IDatabaseImpl
  {
    public SqlIDatabaseImpl(DbConnection connection, SqlDatabaseConfig config) : base(connection, config)
    {
    }

    public override IList<string> AllTableNames(string pattern)
    {
      base.EnsureConnected();
      IList<string> result = new List<string>();
      // For TABLES the restriction slots are catalog, owner, table name and table type, and a null
      // slot matches anything. An empty pattern therefore returns every base table, while a null
      // pattern throws here at pattern.Length.
      string[] restrictions = new string[4];
      restrictions[3] = "BASE TABLE";
      if (pattern.Length > 0) restrictions[2] = pattern;
      DataTable tablesTable;
      if (Connection is System.Data.SqlServerCe.SqlCeConnection)
      {
        tablesTable = Connection.GetSchema("TABLES");
        // Compact connections get no restrictions. Rows are walked from the end so that removing
        // one leaves the lower indexes valid. A row is kept only when its name equals the pattern
        // ignoring case: pattern "person" keeps "Person" and drops "PersonX".
        for (int i = tablesTable.Rows.Count - 1; i >= 0; i--)
        {
          DataRow r = tablesTable.Rows[i];
          if (!string.IsNullOrEmpty(pattern))
          {
            if ((r["TABLE_NAME"] as string).ToLower() != pattern.ToLower())
              tablesTable.Rows.Remove(r);
          }
        }
      }
      else
        tablesTable = Connection.GetSchema("TABLES", restrictions);

      foreach (DataRow r in tablesTable.Rows)
      {
        result.Add((string)r["TABLE_NAME"]);
      }
      return result;
    }

    protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
    {
      return AbstractIDatabaseImpl.ConvertParametersToAtPrefix(commandText, parameters);
    }
  }
}
