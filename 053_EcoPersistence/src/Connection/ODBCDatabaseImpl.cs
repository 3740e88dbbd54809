using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Eco.Persistence.Configuration;
using Eco.Persistence.VendorImplTemplates;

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

            // Restriction order is catalog, schema, table name, table type; null entries do not
            // filter.
            var restrictions = new string[4];

            restrictions[3] = "BASE TABLE";

            if (pattern.Length > 0)
                restrictions[2] = pattern;

            DataTable tableInfo = Connection.GetSchema("TABLES", restrictions);

            foreach (DataRow row in tableInfo.Rows)
            {
                nameList.Add((string)row["TABLE_NAME"]);
            }
            return nameList;
        }

        protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
        {
            // Command text is rewritten to @-prefixed parameter names before execution.
            return ConvertParametersToAtPrefix(commandText, parameters);
        }
    }
}
