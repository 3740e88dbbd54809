// Stand-in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact, served by no registry): the type
// 016's SqlIDatabaseImpl tests a connection for. No Compact engine runs here, so no connection is of this type.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
  public abstract class SqlCeConnection : DbConnection
  {
  }
}
