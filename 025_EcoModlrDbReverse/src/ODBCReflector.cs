using Eco.Persistence;
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections.Specialized;
using System.Data;
using System.Runtime.Remoting;
using Eco.Persistence.Configuration;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Eco.Modlr.DbReverse
{
    class ODBCReflector : DbReflector
    {
        protected override string ReflectorName
        {
            get { return "ODBC"; }
        }
        protected override string PMapperAssembly
        {
            get { return "Eco.Persistence.ODBC"; }
        }
        protected override string PMapperTypeName
        {
            get { return "Eco.Persistence.PersistenceMapperODBC"; }
        }
        protected override string ColumnSchemaName
        {
            get { return "TABLE_SCHEM"; }
        }
        protected override string ColumnDataTypeString
        {
            get { return "TYPE_NAME"; }
        }
        protected override string ColumnNumericScale
        {
            get { return "DECIMAL_DIGITS"; }
        }
        protected override string ColumnNumericPrecision
        {
            get { return "COLUMN_SIZE"; }
        }
        protected override string ColumnCharLength
        {
            get { return "COLUMN_SIZE"; }
        }



        public override PersistenceMapperAdo2 CreatePersistenceMapper(ITypeResolutionService trs)
        {
            // As in Oracle, the mapper is loaded by strong name, so this exact assembly version
            // must be present.
            ObjectHandle oh=Activator.CreateInstance(PMapperAssembly,PMapperTypeName);
            var r = oh.Unwrap() as PersistenceMapperAdo2;
            
            return r;
        }

        protected override void InitPersistenceMapper(PersistenceMapperAdo2 pmapper)
        {
            DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.ODBC, pmapper.SqlDatabaseConfig);
        }

        protected override string InternalGetDatabaseNameFromConnectionString(StringDictionary connectionString)
        {
            // This returns null when the connection string has no "Initial Catalog", because there
            // is no fallback name.
            string r = connectionString["Initial Catalog"];
            return r;
        }

        protected override void GetTables()
        {
            base.GetTables();
        }

        // The driver's catalog holds every database the login can read: the tables and columns of the
        // connection's own database (the catalog) are read.
        protected override DataTable GetSchema(string collectionName)
        {
            return connection.GetSchema(collectionName, new[] { connection.Database, null, null });
        }

        protected override void GetForeignKeys()
        {
            {
                // This call goes to the driver's foreign key catalog with every filter left empty,
                // so it returns keys for all tables.
                using (DataTable t = ForeignKeyCatalog())
                {
                    progressBar.Init("Loading foreign keys, step 3/4");
                    progressBar.Init(t.Rows.Count);
                    foreach (DataRow row in t.Rows)
                    {
                        progressBar.StepIt();
                        // A row whose table or referenced table was not reflected is skipped
                        // without a message.
                        Table myTable = GetTable2(GetString(row, this.ColumnSchemaName, ""), GetString(row, "table_name"));
                        Table refTable = GetTable2(GetString(row, "reference_table_schema", ""), GetString(row, "reference_table_name"));

                        if (myTable != null && refTable != null)
                        {
                            // The foreign key is looked up by name, so the several rows of a
                            // composite key add their columns to the same key in row order.
                            ForeignKey fk = EnsuredFK(GetString(row, "foreign_key_name"));
                            fk.Table = myTable;

                            Column sCol = GetColumn(fk.Table, GetString(row, "column_name"));
                            Column tCol = GetColumn(refTable, GetString(row, "reference_column_name"));

                            // Source and target columns are added only as a pair, so the two lists
                            // stay aligned by position.
                            if (sCol != null && tCol != null)
                            {
                                fk.SourceColumns.Add(sCol);
                                fk.TargetColumns.Add(tCol);
                            }

                        }

                    }
                }
            }
        }

        protected override void GetIndices()
        {
            // System.Data.Odbc reads its Indexes collection (the driver's SQLStatistics) only for one
            // table at a time and has no IndexColumns: each row holds one column of one index.
            progressBar.Init("Loading indices, step 3/4");
            List<Table> tables = Database.Schemas.SelectMany(s => s.Tables).ToList();
            progressBar.Init(tables.Count);
            foreach (Table t in tables)
            {
                progressBar.StepIt();
                foreach (DataRow row in connection.GetSchema("Indexes", new[] { connection.Database, t.Schema.Name == "" ? null : t.Schema.Name, t.Name }).Rows)
                {
                    Index i = EnsuredIndex(t, GetString(row, "INDEX_NAME"));
                    i.PrimaryKey = DeterminePrimaryKey(row);
                    i.Unique = DetermineUniqueness(row);
                    Column col = GetColumn(t, GetString(row, "COLUMN_NAME"));
                    if (col != null)
                        i.Columns.Add(col);
                }
            }
        }

        // The ODBC catalog marks no primary key; MariaDB's driver names it PRIMARY.
        protected override bool DeterminePrimaryKey(DataRow r)
        {
            return GetString(r, "INDEX_NAME") == "PRIMARY";
        }

        protected override bool DetermineUniqueness(DataRow r)
        {
            return !GetBool(r, "NON_UNIQUE");
        }

        /// <summary>
        /// The driver's foreign key catalog (SQLForeignKeys), which System.Data.Odbc does not call: it is
        /// called on a statement of the reflector's own connection, once per table (ODBC takes no call
        /// without a table), and its rows get the column names GetForeignKeys reads.
        /// </summary>
        DataTable ForeignKeyCatalog()
        {
            var result = new DataTable();
            // SQLForeignKeys' result columns, by number: FKTABLE_SCHEM, FKTABLE_NAME, FKCOLUMN_NAME,
            // PKTABLE_SCHEM, PKTABLE_NAME, PKCOLUMN_NAME, FK_NAME
            var catalogColumns = new Dictionary<string, ushort> { { ColumnSchemaName, 6 }, { "table_name", 7 }, { "column_name", 8 },
                { "reference_table_schema", 2 }, { "reference_table_name", 3 }, { "reference_column_name", 4 }, { "foreign_key_name", 12 } };
            foreach (string name in catalogColumns.Keys)
                result.Columns.Add(name);
            var hdbc = (SafeHandle)connection.GetType().GetProperty("ConnectionHandle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(connection);
            var buffer = new char[256];
            foreach (Table t in Database.Schemas.SelectMany(s => s.Tables).ToList())
            {
                SQLAllocHandle(SQL_HANDLE_STMT, hdbc.DangerousGetHandle(), out IntPtr stmt);
                try
                {
                    string schema = t.Schema.Name == "" ? null : t.Schema.Name;
                    if (SQLForeignKeysW(stmt, null, SQL_NTS, null, SQL_NTS, null, SQL_NTS, connection.Database, SQL_NTS, schema, SQL_NTS, t.Name, SQL_NTS) < 0)
                        throw new InvalidOperationException("SQLForeignKeys failed for table " + t.Name);
                    while (SQLFetch(stmt) == 0)
                    {
                        DataRow row = result.NewRow();
                        foreach (var c in catalogColumns)
                        {
                            SQLGetData(stmt, c.Value, SQL_C_WCHAR, buffer, (IntPtr)(buffer.Length * 2), out IntPtr length);
                            if ((long)length >= 0)
                                row[c.Key] = new string(buffer, 0, (int)length / 2);
                        }
                        result.Rows.Add(row);
                    }
                }
                finally
                {
                    SQLFreeHandle(SQL_HANDLE_STMT, stmt);
                }
            }
            return result;
        }

        const short SQL_HANDLE_STMT = 3, SQL_NTS = -3, SQL_C_WCHAR = -8;
        [DllImport("odbc32", CharSet = CharSet.Unicode)]
        static extern short SQLAllocHandle(short handleType, IntPtr inputHandle, out IntPtr outputHandle);
        [DllImport("odbc32", CharSet = CharSet.Unicode)]
        static extern short SQLForeignKeysW(IntPtr stmt, string pkCatalog, short pkCatalogLength, string pkSchema, short pkSchemaLength,
            string pkTable, short pkTableLength, string fkCatalog, short fkCatalogLength, string fkSchema, short fkSchemaLength, string fkTable, short fkTableLength);
        [DllImport("odbc32")]
        static extern short SQLFetch(IntPtr stmt);
        [DllImport("odbc32", CharSet = CharSet.Unicode)]
        static extern short SQLGetData(IntPtr stmt, ushort column, short targetType, [Out] char[] buffer, IntPtr bufferLength, out IntPtr length);
        [DllImport("odbc32")]
        static extern short SQLFreeHandle(short handleType, IntPtr handle);

        static ODBCReflector()
        {
#if NETCOREAPP
            // unixODBC's driver manager is libodbc.so.2 (the one System.Data.Odbc loads off Windows);
            // on .NET Framework odbc32 is Windows' own (Mono maps it in its dllmap)
            NativeLibrary.SetDllImportResolver(typeof(ODBCReflector).Assembly, (name, assembly, path) =>
                name == "odbc32" && !OperatingSystem.IsWindows() ? NativeLibrary.Load("libodbc.so.2") : IntPtr.Zero);
#endif
        }

    }
}
