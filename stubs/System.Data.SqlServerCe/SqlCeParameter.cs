// Stand-in for System.Data.SqlServerCe.SqlCeParameter (SQL Server Compact, served by no registry): the type and
// the SqlDbType member 016's SqlCeHelper sets. No Compact engine runs here, so no parameter is of this type.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
  public abstract class SqlCeParameter : DbParameter
  {
    public abstract SqlDbType SqlDbType { get; set; }
  }
}
