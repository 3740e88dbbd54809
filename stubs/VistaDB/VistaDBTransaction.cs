// Stand-in for VistaDB.Provider.VistaDBTransaction (the VistaDB provider, served by no registry): a transaction of
// a VistaDBConnection that hands on to the SQLite transaction of the connection's database.
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace VistaDB.Provider
{
  public sealed class VistaDBTransaction : DbTransaction
  {
    readonly VistaDBConnection connection;
    readonly SQLiteTransaction inner;

    internal VistaDBTransaction(VistaDBConnection connection, SQLiteTransaction inner)
    {
      this.connection = connection;
      this.inner = inner;
    }

    internal SQLiteTransaction Inner
    {
      get { return inner; }
    }

    protected override DbConnection DbConnection
    {
      get { return connection; }
    }

    public override IsolationLevel IsolationLevel
    {
      get { return inner.IsolationLevel; }
    }

    public override void Commit()
    {
      inner.Commit();
    }

    public override void Rollback()
    {
      inner.Rollback();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        inner.Dispose();
      base.Dispose(disposing);
    }
  }
}
