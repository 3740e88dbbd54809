using System;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;

namespace Eco.Persistence
{
  /// <summary>
  /// Support for inserting Objects with explicit object Ids
  /// </summary>
  public interface IAutoIncIdMapper
  {
    /// <summary>
    /// Prepares the column so that explicit ids can be inserted.
    /// </summary>
    void InitializeAutoIncField(String tableName, String columnName, IDatabase database);
    String ColumnTypeForAutoInc();
    String GetAutoIncValueRetrievalQuery(String tableName, String columnName);
  }
}
