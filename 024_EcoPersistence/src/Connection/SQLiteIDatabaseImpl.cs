/*
 * Adapts the ADO.NET base database layer to SQLite by answering schema questions from the
 * connection's GetSchema collections and by setting a few fixed behaviours. Index definitions and
 * table names are both read from schema DataTables and copied into a new result table or list.
 * Command text passes through a parameter-prefix conversion before it runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;
using Eco.Persistence.SQLite;
using Eco.Support;

namespace Eco.Persistence.Connection {
    /// <summary>
    /// SQLiteIDatabaseImpl is an IDatabase implementation backed
    /// by a System.Data.Common.DbConnection.
    /// </summary>
    public sealed class SQLiteIDatabaseImpl : Ado2IDatabaseImpl  {
        public SQLiteIDatabaseImpl(DbConnection connection, SqlDatabaseConfig config)
            : base(connection, config) {
        }

        /// <summary>
        /// Fetches every index column in the database with no restrictions and keeps only rows
        /// whose TABLE_NAME equals tableName ignoring case, so 'Person' matches 'PERSON'. A table
        /// with no indexes yields an empty table that still has the standard columns.
        /// </summary>
        public override DataTable GetIndexDefsForTable(string tableName) {
            DataTable indexDefs = CreateIndexDefsTable();
            string[] restrictions = new string[] { };
            DataTable indexColumns = Connection.GetSchema("INDEXCOLUMNS", restrictions);
            foreach (DataRow indexColumnRow in indexColumns.Rows) {
                //TABLE_CATALOG,TABLE_SCHEMA,TABLE_NAME,INDEX_NAME,INDEX_CATALOG,INDEX_SCHEMA,COLUMN_NAME,ORDINAL_POSITION,COLUMN_ORDINAL,SORT_MODE
                string indexTableName = (string)indexColumnRow["TABLE_NAME"];
                if (EcoSupport.CaseIndependentEqual(indexTableName, tableName)) {

                    DataRow defRow = indexDefs.NewRow();
                    defRow["ColumnName"] = indexColumnRow["COLUMN_NAME"];
                    defRow["IndexName"] = indexColumnRow["INDEX_NAME"];
                    indexDefs.Rows.Add(defRow);
                }
            }
            return indexDefs;
        }

        public override IList<string> AllTableNames(string pattern) {
            EnsureConnected();
            IList<string> result = new List<string>();
            // The four slots filter catalog, schema, table name and table type, and null leaves a
            // slot open. An empty pattern lists every table, a null pattern also leaves the name
            // slot null, and the type slot is always set to 'table'.
            string[] restrictions = new string[] {null,null,null,null};
            if (pattern!="")
                restrictions[2]=pattern;
            restrictions[3] = "table";
            DataTable schema = Connection.GetSchema("TABLES", restrictions);
            foreach (DataRow dicumentIdRow in schema.Rows) {
                result.Add((string)dicumentIdRow["TABLE_NAME"]);
            }
            return result;
        }

        public override bool AlwaysReadInTransactions {
            get {
                return true;
            }
        }

        /// <summary>
        /// The converted text from ConvertParametersToAtPrefix is returned as is, with no further
        /// SQLite-specific handling.
        /// </summary>
        protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters) {
            string result = ConvertParametersToAtPrefix(commandText, parameters);
            return result;
        }
    }
}
