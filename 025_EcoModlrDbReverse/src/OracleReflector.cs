/*
 * Adapts the shared DbReflector to Oracle. It reads the schema from the "OWNER" columns, takes
 * column types from Oracle's schema rows, loads the persistence mapper by assembly and type name,
 * and reads keys from the data dictionary. Primary keys are not read from index rows. GetIndices
 * first lets the base build indexes and then marks primary key constraints with a separate query.
 * Foreign keys come from a query over the current user's constraint tables.
 */
using Eco.Persistence;
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections.Specialized;
using System.Data;
using System.Runtime.Remoting;
using Eco.Persistence.Configuration;
using System.Text;
using System.Data.Common;

namespace Eco.Modlr.DbReverse
{
    public class OracleReflector : DbReflector
    {
        protected override string ReflectorName
        {
            get { return "Oracle"; }
        }
        protected override string PMapperAssembly
        {
            get { return "Eco.Persistence.Oracle"; }
        }
        protected override string PMapperTypeName
        {
            get { return "Eco.Persistence.PersistenceMapperOracle"; }
        }
        protected override string IndexSchemaName
        {
            get { return "OWNER"; }
        }
        protected override string TableSchemaName
        {
            get { return "OWNER"; }
        }
        protected override string ColumnSchemaName
        {
            get { return "OWNER"; }
        }



        protected override void InitPersistenceMapper(PersistenceMapperAdo2 pmapper)
        {
            DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.OracleClient, pmapper.SqlDatabaseConfig);
        }

        protected override string InternalGetDatabaseNameFromConnectionString(StringDictionary connectionString)
        {
            // The "Data Source" entry names the database; without it the fixed name "OracleDb" is
            // used.
            string r = connectionString["Data Source"];
            if (r == null)
                r = "OracleDb";
            return r;
        }
        public override PersistenceMapperAdo2 CreatePersistenceMapper(ITypeResolutionService trs)
        {
            // The mapper is created by assembly and type name; the "as" cast yields null if the
            // created object is not a PersistenceMapperAdo2.
            ObjectHandle oh = Activator.CreateInstance(PMapperAssembly, PMapperTypeName);
            var r = oh.Unwrap() as PersistenceMapperAdo2;

            return r;
        }

        /// <summary>
        /// Every row of the tables collection counts as a table; system tables are only flagged, by
        /// ExtractSystemTableInfo.
        /// </summary>
        protected override bool IsTable(DataRow row)
        {
            return true;
        }
        protected override void ExtractSystemTableInfo(DataRow row, Table table)
        {
            // The comparison ignores case, so "System" and "SYSTEM" both mark a system table.
            table.SystemTable = ((string)row["TYPE"]).ToUpper() == "SYSTEM";
        }

        protected override void ExtractColumnType(DataRow row, Column col)
        {
            col.SqlType = (string)row["DATATYPE"];
            // Missing scale, precision or length become -1. A column is nullable only when
            // NULLABLE is exactly "Y".
            col.Scale = GetInt(row, "SCALE", -1);
            col.Precision = GetInt(row, "PRECISION", -1);
            col.CharacterLength = GetInt(row, "LENGTH", -1);
            col.IsNullable = ((string)row["NULLABLE"]) == "Y";
        }

        protected override void GetIndices()
        {
            // The base runs first, so the index list already exists. EnsuredIndex finds an index
            // by name, so an index named like a primary key constraint is flagged. Otherwise a new
            // index with that constraint name is created, and no columns are added to it here.
            base.GetIndices();
            StringBuilder sb = new StringBuilder();
            using (DbCommand c = connection.CreateCommand())
            {
                // CONSTRAINT_TYPE 'P' selects primary key constraints of every owner in
                // ALL_CONSTRAINTS, aliased to the column names read below.
                c.CommandText = @"
                    select 
                        OWNER as table_schema, 
                        TABLE_NAME, 
                        CONSTRAINT_NAME as index_name
                    from ALL_CONSTRAINTS ac
                    where CONSTRAINT_TYPE = 'P' 
                ";
                using (DataTable t = new DataTable())
                {
                    using (var r = c.ExecuteReader())
                    {
                        // The rows are loaded into a DataTable first, so the reader is closed
                        // before tables are looked up.
                        t.Load(r);
                        r.Close();
                    }

                    foreach (DataRow row in t.Rows)
                    {
                        string tableName = GetString(row, "table_name");
                        string schemaName = GetString(row, "table_schema", "");
                        string indexName = this.GetString(row, "index_name");
                        var tbl = GetTable2(schemaName, tableName);
                        if (tbl != null)
                        {
                            var ind = EnsuredIndex(tbl, indexName);
                            ind.PrimaryKey = true;
                        }
                        else
                        {
                            // Constraints whose table was not reflected are collected and reported
                            // together in one message box after the loop.
                            sb.AppendLine(string.Format("Unable to find table {0}.{1} for index {2}, index ignored", schemaName, tableName, indexName));
                        }
                    }
                }

                if (sb.Length > 0)
                    MessageBox.Show(sb.ToString(), "Problems detecting indices");
            }
        }

        protected override void DetermineColumnTypes(Table table, StringBuilder errors)
        {
            // System tables skip type determination, so their columns keep no SQL type from the
            // base.
            if (!table.SystemTable)
            {
                base.DetermineColumnTypes(table, errors);
            }
        }
        protected override void DetermineAutoInc(DataRow r, Column col)
        {
            // Doesnt seem to be any keyword for this
            return;
        }
        /// <summary>
        /// Returning false leaves the primary key flag to the constraint query in GetIndices.
        /// </summary>
        protected override bool DeterminePrimaryKey(DataRow r)
        {
            // We will instead first run GetIndices to get the PK
            return false;
        }

        protected override bool DetermineUniqueness(DataRow r)
        {
            // An index is unique only when UNIQUENESS is exactly "UNIQUE".
            return (((string)r["UNIQUENESS"]) == "UNIQUE");
        }

        protected override void GetForeignKeys()
        {
            // Constraint type 'R' selects referential constraints of the current user. Joining on
            // position pairs each foreign key column with the referenced key column at the same
            // place, so a two-column key yields two rows. The aliases give the generic names that
            // GetForeignKeysUsingQuery receives.
            GetForeignKeysUsingQuery(@"
                select 
                    uccfk.constraint_name as foreign_key_name, 
                    uccfk.owner as table_schema,
                    uccfk.table_name as table_name, 
                    uccfk.column_name as column_name, 
                    uccpk.owner as reference_table_schema,
                    uccpk.table_name as reference_table_name, 
                    uccpk.column_name as reference_column_name 
                from 
                    user_cons_columns uccfk 
                    join user_constraints uc 
                     on uc.constraint_name = uccfk.constraint_name 
                    join user_cons_columns uccpk 
                     on uccpk.constraint_name = uc.r_constraint_name and uccpk.position = uccfk.position where 
                    uc.constraint_type = 'R' 
            ");
        }

        public override string GenerateFullTableName(string schema, string tableName)
        {
            // Both parts are trimmed: (" HR", "EMP ") gives "HR.EMP", and an empty schema gives
            // just "EMP".
            string r = schema != "" ? string.Format("{0}.{1}", schema.Trim(), tableName.Trim()) : tableName.Trim();
            return r;
        }
        /// <summary>
        /// The override is empty, so nothing runs at this step for Oracle.
        /// </summary>
        protected override void Initialize()
        {

        }

    }
}
