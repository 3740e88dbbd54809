using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Connection
{
    public sealed class ODBCDatabaseImpl : Ado2IDatabaseImpl
    {
        #region Construction

        public ODBCDatabaseImpl(DbConnection connection, SqlDatabaseConfig config)
            : base(connection, config)
        {
        }
        #endregion

        /// <summary>
        /// Lists base tables only; an empty pattern returns every table, a non-empty one is passed
        /// as the table-name restriction.
        /// </summary>
        public override IList<string> AllTableNames(string pattern)
        {
            EnsureConnected();

            var nameList = new List<string>();

            // Restriction order is catalog, schema, table name; null entries do not filter.
            // ODBC's "Tables" collection takes no table type: it holds base tables only (views are
            // in "Views"). The catalog is the connection's database, as the login may read other
            // databases on the same server; on PostgreSQL the schema is the connection's too.
            var restrictions = new string[3];
            restrictions[0] = Connection.Database;
            if (Connection is OdbcConnection odbc && odbc.Driver.StartsWith("psqlodbc", StringComparison.OrdinalIgnoreCase))
                restrictions[1] = CurrentSchema();

            if (pattern.Length > 0)
                restrictions[2] = pattern;

            DataTable tableInfo = Connection.GetSchema("TABLES", restrictions);

            foreach (DataRow row in tableInfo.Rows)
            {
                nameList.Add((string)row["TABLE_NAME"]);
            }
            return nameList;
        }

        string CurrentSchema()
        {
            IQuery query = GetQuery();
            try
            {
                query.AssignSqlText("SELECT current_schema()");
                query.Open();
                return (string)query[0].Value;
            }
            finally
            {
                query.Close();
                ReleaseQuery(query);
            }
        }

        protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
        {
            // ODBC binds parameters by position to ? markers, so the command text gets one ? per
            // parameter and the list is put in their order.
            return ConvertParametersToQuestionMarks(commandText, parameters);
        }
    }
}
