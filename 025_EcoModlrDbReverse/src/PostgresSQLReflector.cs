/*
 * Adapts the shared DbReflector to PostgreSQL. It uses OWNER for tables and indexes and
 * TABLE_SCHEMA for columns, and it builds and configures the mapper directly. It reads primary and
 * foreign keys from the pg_constraint catalog. Both key queries work only on the "public" schema.
 * Primary keys come from GetIndices, which runs the base first and then adds a one-column primary
 * key index per constraint. DeterminePrimaryKey always answers false, so index rows never set this
 * flag.
 */
using Eco.Persistence;
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections.Specialized;
using System.Data;
using System.Runtime.Remoting;
using NorviRen.Persistence;
using Eco.Persistence.Configuration;
using System.Text;
using System.Data.Common;

namespace Eco.Modlr.DbReverse
{
    public class PostgresSQLReflector : DbReflector
    {
        protected override string ReflectorName
        {
            get { return "PostgresSQL"; }
        }
        protected override string PMapperAssembly
        {
            get { return "NorviRen.Persistence.PostgresSQL"; }
        }
        protected override string PMapperTypeName
        {
            get { return "NorviRen.Persistence.PersistenceMapperPostgresSQL"; }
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
            get { return "TABLE_SCHEMA"; }
        }


        protected override void InitPersistenceMapper(PersistenceMapperAdo2 pmapper)
        {
            DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.PostgreSQL, pmapper.SqlDatabaseConfig);
        }
        public override PersistenceMapperAdo2 CreatePersistenceMapper(ITypeResolutionService trs)
        {
            // Unlike a mapper loaded by name, this one is built directly, gets the PostgreSQL
            // engine settings and receives the type resolution service before it is returned.
            PersistenceMapperPostgreSQL r = new PersistenceMapperPostgreSQL();
            this.InitPersistenceMapper(r);
            r.SqlDatabaseConfig.TypeResolutionService = trs;
            return r;
        }
        protected override string InternalGetDatabaseNameFromConnectionString(StringDictionary connectionString)
        {
            // The "Data Source" entry names the database; without it the fixed name
            // "PostgresSQLDb" is used.
            string r = connectionString["Data Source"];
            if (r == null)
                r = "PostgresSQLDb";
            return r;
        }

        protected override bool IsTable(DataRow row)
        {
            return true;
        }
        protected override void ExtractSystemTableInfo(DataRow row, Table table)
        {
            // The catch rethrows unchanged, so a missing or non-string TABLE_TYPE fails just as it
            // would without the try.
            try
            {
                table.SystemTable = ((string)row["TABLE_TYPE"]).ToUpper() == "SYSTEM";
            }
            catch (Exception)
            {
                throw;
            }
        }
       
        protected override void ExtractColumnType(DataRow row, Column col)
        {
            col.SqlType = (string)row["DATA_TYPE"];
            // Missing numbers become -1. Any is_nullable value other than "NO", such as "YES",
            // counts as nullable.
            col.Scale = GetInt(row, "NUMERIC_SCALE", -1);
            col.Precision = GetInt(row, "NUMERIC_PRECISION", -1);
            col.CharacterLength = GetInt(row, "character_maximum_length", -1);
            col.IsNullable = ((string)row["is_nullable"]) != "NO";
        }

        protected override void GetIndices()
        {
            // The base builds the indexes first; the query below then adds or flags the primary
            // key indexes by constraint name.
            base.GetIndices();
 
            StringBuilder sb = new StringBuilder();
            using (DbCommand c = connection.CreateCommand())
            {
                // contype 'p' picks primary keys in the public namespace only. The regclass cast
                // turns the table id into its name. pg_get_constraintdef returns text such as
                // "PRIMARY KEY (id)".
                c.CommandText = @"
                   SELECT conrelid::regclass::text AS table_name,
                           conname AS primary_key,
                           pg_get_constraintdef(oid) as complexColumnName
                    FROM pg_constraint
                    WHERE contype = 'p' AND connamespace = 'public'::regnamespace
                    ORDER BY conrelid::regclass::text, contype DESC;
                ";
                using (DataTable t = new DataTable())
                {
                    using (var r = c.ExecuteReader())
                    {
                        t.Load(r);
                        r.Close();
                    }

                    foreach (DataRow row in t.Rows)
                    {
                        string tableName = GetString(row, "table_name");
                        // The schema is fixed to "public" to match the query's namespace filter.
                        string schemaName = "public";
                        string indexName = GetString(row, "primary_key");
                        var tbl = GetTable2(schemaName, tableName);
                        if (tbl != null)
                        {
                            // The column name is cut out of the constraint text: "PRIMARY KEY
                            // (id)" gives "id". With "PRIMARY KEY (a, b)" the result is "a, b",
                            // which names no column, so no index is made.
                            var column = GetColumn(tbl, GetString(row, "complexColumnName").Replace("PRIMARY KEY (", "").Replace(")", "").Trim());
                            if(column != null)
                            {
                                // The index is created or found only once a column matched, and it
                                // is named after the constraint.
                                var ind = EnsuredIndex(tbl, indexName);
                                ind.Columns.Add(column);
                                ind.PrimaryKey = true;
                            }
                        }
                        else
                        {
                            sb.AppendLine(string.Format("Unable to find table {0}.{1} for index {2}, index ignored", schemaName, tableName, indexName));
                        }
                    }
                }

                // Tables that were not found are reported together in one message box.
                if (sb.Length > 0)
                    MessageBox.Show(sb.ToString(), "Problems detecting indices");
            }
        }

        protected override void DetermineColumnTypes(Table table, StringBuilder errors)
        {
            // System tables skip type determination.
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
            // contype 'f' selects foreign keys, with one row per key column. array_position finds
            // the column's place in conkey, and confkey at that place gives the referenced column.
            // For conkey {2,3} and confkey {1,4}, column 3 pairs with column 4. Both schemas are
            // the constant 'public'.
            GetForeignKeysUsingQuery(@"                
              SELECT 'public' as TABLE_SCHEMA,
                     'public' as reference_table_schema,
                      conname AS foreign_key_name,
                     conrelid::regclass::text AS table_name,
                     a.attname AS column_name,
                     confrelid::regclass::text AS reference_table_name,
                     b.attname AS reference_column_name
              FROM pg_constraint c
              JOIN pg_attribute a ON a.attnum = ANY(c.conkey) AND a.attrelid = c.conrelid
              JOIN pg_attribute b ON b.attnum = c.confkey[array_position(c.conkey, a.attnum)] AND b.attrelid = c.confrelid
              WHERE contype = 'f';
            ");
        }

        public override string GenerateFullTableName(string schema, string tableName)
        {
            // Both parts are trimmed; an empty schema gives only the table name.
            string r = schema != "" ? string.Format("{0}.{1}", schema.Trim(), tableName.Trim()) : tableName.Trim();
            return r;
        }
        /// <summary>
        /// The override is empty, so nothing runs at this step for PostgreSQL.
        /// </summary>
        protected override void Initialize()
        {

        }
    }
}
