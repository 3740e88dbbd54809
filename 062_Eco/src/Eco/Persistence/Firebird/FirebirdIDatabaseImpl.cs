using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Eco.Persistence.Configuration;
using Eco.Support;

namespace Eco.Persistence.Connection
{
    /// <summary>
    /// Database wrapper over one FbConnection; FirebirdClient takes parameters in the @name form.
    /// </summary>
    public sealed class FirebirdIDatabaseImpl : Ado2IDatabaseImpl
    {
        public FirebirdIDatabaseImpl(DbConnection connection, SqlDatabaseConfig config)
            : base(connection, config)
        {
        }

        /// <summary>
        /// The user tables; Firebird keeps unquoted names in upper case, so an empty pattern returns
        /// every table and otherwise names equal to the pattern, ignoring case.
        /// </summary>
        public override IList<string> AllTableNames(string pattern)
        {
            EnsureConnected();
            IList<string> result = new List<string>();
            DataTable tables = Connection.GetSchema("Tables", new string[] { null, null, null, "TABLE" });
            foreach (DataRow row in tables.Rows)
            {
                string tableName = ((string)row["TABLE_NAME"]).Trim();
                if (pattern.Length == 0 || EcoSupport.CaseIndependentEqual(tableName, pattern))
                    result.Add(tableName);
            }
            return result;
        }

        protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
        {
            return ConvertParametersToAtPrefix(commandText, parameters);
        }
    }
}
