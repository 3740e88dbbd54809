/*
 * Sets up the persistence mapper for SQL Server. It names the connection type, passes the
 * connection string and connection through to the base class, offers a Compact mode flag and
 * builds a SqlIDatabaseImpl as the database layer. Its static constructor adds SQL Server
 * attribute mappers to the shared DatabaseEngineInitializer.AttributeMapperList, each keyed by an
 * engine and by a CLR type name or a named mapping. This lets the mapper classes under
 * SqlServer.SqlClient be found for those engines.
 */
using System;
using System.ComponentModel;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Globalization;
using System.Data.Common;
using System.ComponentModel.Design;
// ReSharper disable InconsistentNaming
namespace Eco.Persistence
{
  // ReSharper restore InconsistentNaming
  /// <summary>
  /// Class used for mapping object to and from SQL Server(tm).
  /// </summary>
  [ToolboxItem(true)]
  [Designer("Eco.Persistence.Design.SqlServerPersistenceHandleDesigner, Eco.Persistence.SqlServer.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(IDesigner))]
  public class PersistenceMapperSqlServer : PersistenceMapperAdo2
  {
    /// <summary>
    /// Returns the Type used as SQL CONNECTION
    /// </summary>
    /// <returns>SqlConnection</returns>
    protected override Type ConnectionType()
    {
      return typeof (Microsoft.Data.SqlClient.SqlConnection);
    }
    /// <summary>
    /// The connection string to an existing SQL Server database to use
    /// </summary>
    [Editor("Microsoft.VSDesigner.Data.SQL.Design.SqlConnectionStringEditor, Microsoft.VSDesigner, Version=8.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public override string ConnectionString
    {
      get
      {
        // The override adds nothing but the Editor attribute above; the value is still stored by
        // the base class.
        return base.ConnectionString;
      }
      set
      {
        base.ConnectionString = value;
      }
    }
    /// <summary>
    /// DbConnection that will be used by this mapper
    /// </summary>
    [DefaultValue(null)]
    [LocalizableCategoryAttribute("Eco.Persistence.PersistenceStringRes", "sCategoryPersistence")]
    [LocalizableDescriptionAttribute("Eco.Persistence.PersistenceStringRes", "sPropertyConnection")]
    public DbConnection Connection
    {
      get
      {
        // Reads and writes the inherited DbConnection, exposed here with designer category and
        // description.
        return base.DbConnection;
      }
      set
      {
        base.DbConnection = value;
      }
    }
    /// <summary>
    /// Backs IsSQLCe; in this class it is read only by the getter, and its only side effect comes
    /// through the setter.
    /// </summary>
    private bool _isSQLCe=false;
    /// <summary>
    /// Setting SqlCe-mode on connection
    /// </summary>
    [DefaultValue(false)]
    public bool IsSQLCe
    {
      get
      {
        return _isSQLCe;
      }
      set
      {
        // Turning the mode on sets the inherited CommandTimeout to 0. Turning it off leaves
        // CommandTimeout at whatever value it has then, so an earlier timeout is not brought back.
        _isSQLCe = value;
        if (_isSQLCe)
          CommandTimeout = 0;
      }
    }

    /// <summary>
    /// Creates an db-specific implementation of <see cref="Eco.Persistence.Connection.IDatabase"> IDatabase</see> 
    /// </summary>
    protected override IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config)
    {
      // Every database layer this mapper creates is a SqlIDatabaseImpl, which reads table names
      // from the connection schema and converts parameters to the @ prefix.
      return new SqlIDatabaseImpl(connection, config);
    }

    /// <summary>
    /// Guards RegisterAttributeMappers so the entries are added only on the first completed call.
    /// Later calls, including explicit ones after the static constructor has run, change nothing.
    /// </summary>
    static bool attributeMappersRegistered = false;
    static PersistenceMapperSqlServer()
    {
      // Runs before the class is first used, so the entries are in the list before any instance or
      // static member is touched.
      RegisterAttributeMappers();
    }

    /// <summary>
    /// Registers additional attribute mappers only valid for SQL Server
    /// </summary>
    public static void RegisterAttributeMappers()
    {
      if (!attributeMappersRegistered)
      {
        // Each entry pairs an engine with a key, either a CLR type name such as System.Byte[] or a
        // mapping name such as StringAsText, and names the mapper class to use for it.
        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServerSqlClient, "System.Byte[]", typeof(SqlServer.SqlClient.ByteArrayAsImage)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServerSqlClient, "StringAsText", typeof(SqlServer.SqlClient.StringAsText)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServerSqlClient, "StringAsNText", typeof(SqlServer.SqlClient.StringAsNText)));

        #region SQLServer2005

        // The SqlServer2005 entries repeat the SqlServerSqlClient ones and add EcoOrMapping,
        // stored as NTEXT, and StringAsNVarCharMax.
        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2005,"System.Byte[]", typeof(SqlServer.SqlClient.ByteArrayAsImage)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2005, "StringAsText", typeof(SqlServer.SqlClient.StringAsText)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2005, "StringAsNText", typeof(SqlServer.SqlClient.StringAsNText)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2005, "EcoOrMapping", typeof(SqlServer.SqlClient.StringAsNText)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2005, "StringAsNVarCharMax", typeof(SqlServer.SqlClient.StringAsNVarCharMax)));

        #endregion

        #region SQLServer2008
        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2008, "System.Byte[]", typeof(SqlServer.SqlClient.ByteArrayAsImage)));

        // From SqlServer2008 on, the StringAsText key resolves to StringAsNText, so those
        // attributes get NTEXT columns rather than TEXT.
        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2008, "StringAsText", typeof(SqlServer.SqlClient.StringAsNText)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2008, "StringAsNText", typeof(SqlServer.SqlClient.StringAsNText)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2008, "EcoOrMapping", typeof(SqlServer.SqlClient.StringAsNText)));
        
        // Here "StringAsNVarCharMax" maps to an NVARCHAR(MAX) column, as on SQL Server 2005.
        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2008, "StringAsNVarCharMax", typeof(SqlServer.SqlClient.StringAsNVarCharMax)));
        #endregion
        #region SQLServer2012
        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2012, "System.Byte[]", typeof(SqlServer.SqlClient.ByteArrayAsImage)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2012, "StringAsText", typeof(SqlServer.SqlClient.StringAsNText)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2012, "StringAsNText", typeof(SqlServer.SqlClient.StringAsNText)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2012, "EcoOrMapping", typeof(SqlServer.SqlClient.StringAsNText)));

        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2012, "StringAsNVarCharMax", typeof(SqlServer.SqlClient.StringAsNVarCharMax)));
        // Only SqlServer2012 registers plain System.String here, mapping it to NVARCHAR(510)
        // columns. The other engines get no System.String entry from this method.
        DatabaseEngineInitializer.AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServer2012, "System.String", typeof(SqlServer.SqlClient.StringAsNVarChar510)));
        #endregion

      }
      // The flag is set after the adds. If an Add throws, it stays false and a later call starts
      // again from the first entry.
      attributeMappersRegistered = true;
    }
  }
}
