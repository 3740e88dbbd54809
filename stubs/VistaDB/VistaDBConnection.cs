// Stand-in for VistaDB.Provider.VistaDBConnection (the VistaDB provider, served by no registry): a connection that
// hands on to an SQLite database file through System.Data.SQLite; the connection string is SQLite's
// ("Data Source=<file>"). Commands and transactions come wrapped so that they name this connection.
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace VistaDB.Provider
{
  public sealed class VistaDBConnection : DbConnection
  {
    readonly SQLiteConnection inner = new SQLiteConnection();

    public VistaDBConnection()
    {
    }

    public VistaDBConnection(string connectionString)
    {
      ConnectionString = connectionString;
    }

    internal SQLiteConnection Inner
    {
      get { return inner; }
    }

    public override string ConnectionString
    {
      get { return inner.ConnectionString; }
      set { inner.ConnectionString = value; }
    }

    public override string Database
    {
      get { return inner.Database; }
    }

    public override string DataSource
    {
      get { return inner.DataSource; }
    }

    public override string ServerVersion
    {
      get { return inner.ServerVersion; }
    }

    public override ConnectionState State
    {
      get { return inner.State; }
    }

    public override void ChangeDatabase(string databaseName)
    {
      inner.ChangeDatabase(databaseName);
    }

    public override void Open()
    {
      inner.Open();
    }

    public override void Close()
    {
      inner.Close();
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
      return new VistaDBTransaction(this, inner.BeginTransaction(isolationLevel));
    }

    protected override DbCommand CreateDbCommand()
    {
      return new VistaDBCommand { Connection = this };
    }

    public override DataTable GetSchema(string collectionName, string[] restrictionValues)
    {
      return inner.GetSchema(collectionName, restrictionValues);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        inner.Dispose();
      base.Dispose(disposing);
    }
  }
}
