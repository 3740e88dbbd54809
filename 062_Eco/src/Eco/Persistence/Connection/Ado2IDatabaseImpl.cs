/*
 * Adapts an ADO.NET DbConnection to the base adapter. Each query object it creates wraps a command
 * bound to the connection, with the configured timeout and whichever transaction is active. It
 * reads index definitions from the provider's "INDEXCOLUMNS" schema, and it enlists the connection
 * in a System.Transactions transaction when asked.
 */
using System;
using System.Data;
using System.Data.Common;
using Eco.Collections;
using Eco.Logging;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using System.Transactions;

namespace Eco.Persistence.Connection
{
  public abstract class Ado2IDatabaseImpl : AbstractIDatabaseImpl, IDistributedTransactionParticipant
  {
    #region Properties
    private DbConnection m_Connection;
    protected DbConnection Connection
    {
      get { return m_Connection; }
    }
    #endregion
    public Ado2IDatabaseImpl(DbConnection connection, SqlDatabaseConfig config)
      : base(config)
    {
      m_Connection = connection;
      // The default is 30 seconds. It is applied when each command is created, so a later change
      // affects only commands created afterwards.
      CommandTimeout = 30;
    }
    /// <summary>
    /// Command Timeout in seconds as used by the executing DbCommand
    /// </summary>
    public int CommandTimeout { get; set; }
    public override IDbConnection DbConnection
    {
      get
      {
        return m_Connection;
      }
    }
    protected override AbstractIQueryImpl CreateCommand()
    {
      EnsureConnected();
      IDbCommand lCommand = Connection.CreateCommand();
      lCommand.CommandTimeout = CommandTimeout;
      lCommand.Connection = Connection;
      // An explicit transaction takes precedence over an implicit one; a command created while
      // neither is active gets no transaction here, and Open attaches a new implicit one itself.
      if (InTransaction)
        lCommand.Transaction = CurrentTransaction;
      else if (InImplicitTransaction)
        lCommand.Transaction = ImplicitTransaction;
      return new Ado2IQueryImpl(lCommand, this);
    }
    protected static DataColumn CreateColumn(string name, string dataType)
    {
      return CreateColumn(name, dataType, true);
    }
    protected static DataColumn CreateColumn(string name, string dataType, bool readOnly)
    {
      DataColumn result = new System.Data.DataColumn();
      result.ColumnName = name;
      result.DataType = System.Type.GetType(dataType);
      result.ReadOnly = readOnly;
      result.Unique = false;
      return result;
    }
    protected static DataTable CreateIndexDefsTable()
    {
      DataTable result = new DataTable();
      result.Columns.Add(CreateColumn("IndexName", "System.String"));
      result.Columns.Add(CreateColumn("ColumnName", "System.String"));

      return result;
    }
    public override DataTable GetIndexDefsForTable(string tableName)
    {
      DataTable result = CreateIndexDefsTable();

      // The restriction array filters on the third entry, the table name, and leaves the other
      // entries unrestricted. The method produces one row per indexed column and expects the
      // provider to return COLUMN_NAME and INDEX_NAME columns.
      DataTable lIndexInfo = Connection.GetSchema("INDEXCOLUMNS", new string[] { null, null, tableName, null, null });
      foreach (DataRow lRow in lIndexInfo.Rows)
      {
        DataRow lDestRow = result.NewRow();
        lDestRow["ColumnName"] = lRow["COLUMN_NAME"];
        lDestRow["IndexName"] = lRow["INDEX_NAME"];

        result.Rows.Add(lDestRow);
      }
      return result;
    }
    void IDistributedTransactionParticipant.EnlistInTransaction(object transaction)
    {
      this.InternalEnlistInTransaction(transaction);
    }
    /// <summary>
    /// Only a System.Transactions.Transaction is accepted; any other object raises an
    /// ArgumentException.
    /// </summary>
    protected virtual void InternalEnlistInTransaction(object transaction)
    {
      if (transaction is Transaction)
        this.Connection.EnlistTransaction((Transaction)transaction);
      else
        throw new ArgumentException("transaction");
    }
  }
}
