// Stand-in for VistaDB.Provider.VistaDBCommand (the VistaDB provider, served by no registry): a command on a
// VistaDBConnection that hands on to an SQLiteCommand on the connection's SQLite database; its rows come through a
// VistaDBDataReader.
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace VistaDB.Provider
{
  public sealed class VistaDBCommand : DbCommand
  {
    readonly SQLiteCommand inner = new SQLiteCommand();
    VistaDBConnection connection;
    VistaDBTransaction transaction;

    /// <summary>
    /// The text goes to SQLite unchanged, so SQLite's SQL dialect applies here, whereas the real
    /// VistaDB provider runs its own T-SQL-like dialect; a statement using syntax only one of them
    /// accepts behaves differently under this stub.
    /// </summary>
    public override string CommandText
    {
      get { return inner.CommandText; }
      set { inner.CommandText = value; }
    }

    public override int CommandTimeout
    {
      get { return inner.CommandTimeout; }
      set { inner.CommandTimeout = value; }
    }

    public override CommandType CommandType
    {
      get { return inner.CommandType; }
      set { inner.CommandType = value; }
    }

    public override bool DesignTimeVisible { get; set; }

    public override UpdateRowSource UpdatedRowSource
    {
      get { return inner.UpdatedRowSource; }
      set { inner.UpdatedRowSource = value; }
    }

    protected override DbConnection DbConnection
    {
      get { return connection; }
      set
      {
        connection = (VistaDBConnection)value;
        inner.Connection = connection == null ? null : connection.Inner;
      }
    }

    protected override DbParameterCollection DbParameterCollection
    {
      get { return inner.Parameters; }
    }

    protected override DbTransaction DbTransaction
    {
      get { return transaction; }
      set
      {
        transaction = (VistaDBTransaction)value;
        inner.Transaction = transaction == null ? null : transaction.Inner;
      }
    }

    public override void Cancel()
    {
      inner.Cancel();
    }

    protected override DbParameter CreateDbParameter()
    {
      return inner.CreateParameter();
    }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
    {
      return new VistaDBDataReader(inner.ExecuteReader(behavior));
    }

    public override int ExecuteNonQuery()
    {
      return inner.ExecuteNonQuery();
    }

    public override object ExecuteScalar()
    {
      return inner.ExecuteScalar();
    }

    public override void Prepare()
    {
      inner.Prepare();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        inner.Dispose();
      base.Dispose(disposing);
    }
  }
}
