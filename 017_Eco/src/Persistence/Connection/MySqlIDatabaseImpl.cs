/*
 * Adapts a MySqlConnection to the persistence layer's database abstraction. Commands it creates
 * are enlisted in the current explicit transaction, or else the implicit one, and wrapped in
 * SqlIQueryImpl so parameters are MySqlParameter objects. Before execution,
 * HandleCommandParameters rewrites parameter markers to the "?" prefix and renames the matching
 * parameters to agree. Table names come from either INFORMATION_SCHEMA or SHOW TABLES, depending
 * on the flag passed by the owning mapper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;
using Eco.Persistence.Configuration;
using System.Globalization;



namespace Eco.Persistence.Connection
{
    public sealed class MySqlIDatabaseImpl : AbstractIDatabaseImpl
    {
      private MySqlConnection m_Connection;
      /// <summary>
      /// Chooses the catalog query used by AllTableNames; set once from the constructor.
      /// </summary>
      private bool m_UseInformationSchema = false;
        public MySqlIDatabaseImpl(MySqlConnection connection, SqlDatabaseConfig config, bool useInformationSchema)
            : base(config)
        {
          m_Connection = connection;
          m_UseInformationSchema = useInformationSchema;
        }


        public override IDbConnection DbConnection
        {
          get { return m_Connection; }
        }

        /// <summary>
        /// Defaults to a read-only column.
        /// </summary>
        public static DataColumn CreateColumn(string name, string dataType)
        {
          return CreateColumn(name, dataType, true);
        }

        public static DataColumn CreateColumn(string name, string dataType, bool readOnly)
        {
          DataColumn tmpColumn = new DataColumn();
          tmpColumn.ColumnName = name;
          // The type name is resolved with Type.GetType, so it must be one that method can find,
          // such as "System.String".
          tmpColumn.DataType = Type.GetType(dataType);
          tmpColumn.ReadOnly = readOnly;
          tmpColumn.Unique = false;
          return tmpColumn;
        }
 
        public override DataTable GetIndexDefsForTable(string tableName)
        {
            string stmt = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = '{0}' AND TABLE_NAME = '{1}'", m_Connection.Database, tableName);
            DataTable retTable = new DataTable();
            // Result table carries two read-only string columns, IndexName and ColumnName, made
            // through CreateColumn.
            retTable.Columns.Add(CreateColumn("IndexName", "System.String"));
            retTable.Columns.Add(CreateColumn("ColumnName", "System.String"));
            return retTable;
        }

        /// <summary>
        /// pattern must be non-null; empty returns every table, otherwise it is a whole-name,
        /// case-insensitive match, so "person" matches table Person but not PersonAddress.
        /// </summary>
        public override IList<String> AllTableNames(string pattern)
        {
          EnsureConnected();
          IList<String> retAllTables = new List<String>();
          IQuery getTables = this.GetQuery();
          try
          {
            string stmt;
            // The INFORMATION_SCHEMA form lists only base tables of the current database, while
            // SHOW TABLES also lists views.
            if (m_UseInformationSchema)
            {
                stmt = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_TYPE = 'BASE TABLE'";
            }
            else
                stmt = "SHOW TABLES";
            getTables.AssignSqlText(stmt);
            
            getTables.Open();
            while (!getTables.Eof)
            {
              // Both queries return the table name in the first column.
              string tableName = (string)getTables[0].Value;
              if (pattern.Length == 0 || Eco.Support.EcoSupport.CaseIndependentEqual(tableName, pattern))
                retAllTables.Add(tableName);
              getTables.Next();
            }
            
          }
          finally
          {
            // Closing and releasing in finally returns the query to its pool even if reading
            // fails.
            getTables.Close();
            this.ReleaseQuery(getTables);
          }
          return retAllTables;
        }

        protected override AbstractIQueryImpl CreateCommand()
        {
          EnsureConnected();
          MySqlCommand command = new MySqlCommand();
            command.Connection = m_Connection;
          // An explicit transaction takes precedence; the implicit one is used only when no
          // explicit one is open.
          if (InTransaction)
            ((IDbCommand)command).Transaction = CurrentTransaction;
          else
            if (InImplicitTransaction)
              ((IDbCommand)command).Transaction = ImplicitTransaction;
          return new SqlIQueryImpl(command, this);
        }

        /// <summary>
        /// Renames each distinct marker's parameter once: with two markers named x, both become ?x
        /// in the text and parameter x becomes ?x a single time, since a second rename would give
        /// ??x and the lookup by the old name x would no longer find it.
        /// </summary>
        private static string ConvertParametersToQuestionMarkPrefix(string commandText, IDataParameterCollection parameters)
        {
          // Throws on a null collection even when the text holds no markers.
          if (parameters == null)
            throw new ArgumentNullException("parameters");
          string pendingCommandText = commandText;
          string beforeParam;
          string paramName;
          StringBuilder sb = new StringBuilder();
          List<string> convertedNames = new List<string>();
          // Change all parameters to ?... Instead of @
          while (AbstractIDatabaseImpl.FindFirstParam(pendingCommandText, out beforeParam, out paramName, out pendingCommandText))
          {
            // Every marker in the text must have a parameter of the same name in the collection.
            // A name used twice in the text is prefixed only once.
            if (!convertedNames.Contains(paramName))
            {
              IDataParameter para = (IDataParameter) parameters[paramName];
              para.ParameterName = "?" + para.ParameterName;
              convertedNames.Add(paramName);
            }
            sb.Append(beforeParam);
            sb.Append("?");
            sb.Append(paramName);
          }
          // Text after the last marker is appended unchanged.
          sb.Append(pendingCommandText);

          return sb.ToString();
        }
        /// <summary>
        /// Parameters need to start with ?
        /// </summary>
        protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
        {
            // Besides returning the new text, this renames the parameters in the collection in
            // place.
            return ConvertParametersToQuestionMarkPrefix(commandText, parameters);
        }
    }

  /// <summary>
  /// Query adapter over a MySqlCommand whose CreateParam yields MySqlParameter objects with the
  /// given name, matching the command's provider.
  /// </summary>
  internal sealed class SqlIQueryImpl : AbstractIQueryImpl
  {
    private MySqlCommand m_Command;
    private MySqlIDatabaseImpl m_ConnectionAdapter;

    public SqlIQueryImpl(MySqlCommand command, MySqlIDatabaseImpl connectionAdapter)
      : base(command, connectionAdapter)
    {
      m_Command = command;
      m_ConnectionAdapter = connectionAdapter;
    }

    protected override IDataParameter CreateParam(string paramName)
    {
      MySqlParameter param = new MySqlParameter();
      param.ParameterName = paramName;
      return param;
    }
  }

}
