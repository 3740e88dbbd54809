using Eco.Persistence;
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections.Specialized;
using System.Data;
using System.Runtime.Remoting;
using Eco.Persistence.Configuration;
using System.Data.Common;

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

        protected override void GetForeignKeys()
        {
            using (DbCommand c = connection.CreateCommand())
            {
                // This call goes to the driver's foreign key catalog with every filter left empty,
                // so it returns keys for all tables.
                c.CommandText = "foreignkeys('','','','','','')";
                using (DataTable t = new DataTable())
                {
                    progressBar.Init("Loading foreign keys, step 3/4");
                    using (var r = c.ExecuteReader())
                    {
                        t.Load(r);
                        r.Close();
                    }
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

                            Column sCol = GetColumn(fk.Table.Name, GetString(row, "column_name"));
                            Column tCol = GetColumn(refTable.Name, GetString(row, "reference_column_name"));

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
            base.GetIndices();
        }

    }
}
