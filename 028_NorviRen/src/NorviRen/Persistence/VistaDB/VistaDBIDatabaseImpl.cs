using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Eco.Persistence.Connection;
using Eco.Persistence.Configuration;

namespace NorviRen.Persistence.VistaDB
{
    /// <summary>
    /// Connection between the application and a VistaDB database
    /// </summary>
    public sealed class VistaDBIDatabaseImpl : Eco.Persistence.Connection.Ado2IDatabaseImpl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <param name="config">Config</param>
        public VistaDBIDatabaseImpl(DbConnection connection, SqlDatabaseConfig config) : base(connection, config) { }

		/// <summary>
		/// Returns all table names in this database that matches the given pattern
		/// </summary>
		/// <param name="pattern"></param>
		/// <returns>IList of all found tables</returns>
		public override IList<string> AllTableNames(string pattern) {
			// GetSchema needs an open connection, so connect first.
			EnsureConnected();

			IList<string> result = new List<string>();

			// The four entries are catalog, schema, table and type; nulls mean no restriction.
			string[] restrictions = new string[4];
			// An empty pattern leaves the table slot null and so lists every table. A null pattern
			// throws here.
			if(pattern.Length > 0) {
				restrictions[2] = pattern;
			}
			DataTable tableSchema = Connection.GetSchema("TABLES", restrictions);
			foreach(DataRow row in tableSchema.Rows) {
				result.Add((string)row["TABLE_NAME"]);
			}
			return result;
		}

		/// <summary>
		/// Adds '@' prefix to parameter names in <paramref name="commandText"/>.
		/// </summary>
		/// <param name="commandText">CommandText</param>
		/// <param name="parameters">Parameter list</param>
		/// <returns>CommandText with modified parameter names</returns>
		protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters) {

			// Rewrites parameter names to the '@' form the VistaDB provider expects.
			return ConvertParametersToAtPrefix(commandText, parameters);
		}
    }
}
