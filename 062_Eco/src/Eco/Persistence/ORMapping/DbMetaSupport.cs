/*
 * Builds the SQL text for tables, columns, primary-key constraints and secondary indexes from
 * their definitions. Quoting, the NULL and NOT NULL wording, and feature support all come from a
 * SqlDatabaseConfig. SqlForCreateTable composes its statement from SqlForColumn for each column,
 * and adds SqlForPrimaryKey when the config allows constraints inside CREATE TABLE. All methods
 * are static, and the private constructor keeps the class from being instantiated.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Eco.Persistence.Configuration;


namespace Eco.Persistence.ORMapping
{
    public sealed class DbMetaSupport
    {
        private DbMetaSupport()
        {
        }

        public static string SqlForColumn(ColumnDefinition col, SqlDatabaseConfig config)
        {
            if (col == null)
                throw new ArgumentNullException("col");
            if (config == null)
                throw new ArgumentNullException("config");
            StringBuilder buf;
            buf = new StringBuilder();
            buf.Append(config.QuoteName(col.SqlName));
            buf.Append(" ");
            buf.Append(col.SqlType);
            // DEFAULT is emitted only when the config supports it and the value is non-empty. The
            // value is appended exactly as given, without quoting.
            if (config.SupportsDefaultColumnValues && col.DefaultValue != null && col.DefaultValue.Length > 0)
            {
                buf.Append(" DEFAULT ");
                buf.Append(col.DefaultValue);
            }
            // Example: SqlName NAME, SqlType VARCHAR(40), DefaultValue '' and AllowNull false give
            // <quoted NAME> VARCHAR(40) DEFAULT '', followed by the config's NOT NULL text. A
            // nullable column gets SQLforAllowNull only when that text is non-empty.
            if (!col.AllowNull)
            {
                buf.Append(" ");
                buf.Append(config.EffectiveSQLForNotNull);
            }
            else
            {
                if (config.SQLforAllowNull != null && config.SQLforAllowNull.Length > 0)
                {
                    buf.Append(" ");
                    buf.Append(config.SQLforAllowNull);
                }
            }
            return buf.ToString();
        }


        public static string SqlForCreateTable(TableDefinition table, SqlDatabaseConfig config)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            if (config == null)
                throw new ArgumentNullException("config");
            StringBuilder buf;
            bool pastFirstColumn;
            buf = new StringBuilder();
            buf.Append("CREATE TABLE ");
            buf.Append(config.QuoteName(table.SqlName));
            buf.Append(" (");
            // The flag is true before the first column, so a separator is added before every
            // column except the first.
            pastFirstColumn = true;

            List<ColumnDefinition> cols = new List<ColumnDefinition>();
            // Key columns come first, in index order, and the remaining columns follow sorted by
            // Name. Example: key ID with columns B and A gives ID, A, B.
            if (table.PrimaryKeyIndex != null)
                foreach (ColumnDefinition column in table.PrimaryKeyIndex.Columns)
                    cols.Add(column);
            SortedList<string, ColumnDefinition> sortedList = new SortedList<string, ColumnDefinition>();
            foreach (ColumnDefinition column in table.Columns)
                if (table.PrimaryKeyIndex == null || !table.PrimaryKeyIndex.Columns.Contains(column))
                    sortedList.Add(column.Name, column);
            cols.AddRange(sortedList.Values);

            foreach (ColumnDefinition column in cols)
            {
                if (!pastFirstColumn)
                    buf.Append(", ");
                pastFirstColumn = false;
                buf.Append(SqlForColumn(column, config));
            }
            // Needs both the config capability and HasPrimaryKeyIndex; otherwise the table is
            // created without a key constraint.
            if (config.SupportsConstraintsInCreateTable && table.HasPrimaryKeyIndex)
            {
                buf.Append(", ");
                buf.Append(SqlForPrimaryKey(table.PrimaryKeyIndex, config));
            }
            buf.Append(')');
            return buf.ToString();
        }


        public static string SqlForPrimaryKey(IndexDefinition index, SqlDatabaseConfig config)
        {
            if (index == null)
                throw new ArgumentNullException("index");
            StringBuilder buf;
            bool pastFirstColumn;
            buf = new StringBuilder();
            buf.Append("CONSTRAINT ");
            // Example: index PK_T on column ID gives CONSTRAINT <quoted PK_T> PRIMARY KEY (<quoted
            // ID>).
            buf.Append(config.QuoteName(index.Name));
            buf.Append(" PRIMARY KEY (");
            pastFirstColumn = true;
            foreach (ColumnDefinition column in index.Columns)
            {
                if (!pastFirstColumn)
                    buf.Append(", ");
                pastFirstColumn = false;
                buf.Append(config.QuoteName(column.SqlName));
            }
            buf.Append(")");
            return buf.ToString();
        }

        public static string SqlForSecondaryIndex(IndexDefinition index, SqlDatabaseConfig config)
        {
            // Without filtered-index support, UNIQUE is dropped on filtered indexes, because the added key columns
            // below would change what uniqueness means.
            bool configSupportsFilteredIndex = config.SupportsFilteredIndex;
            if (index == null)
                throw new ArgumentNullException("index");
            StringBuilder buf;
            bool pastFirstColumn;
            buf = new StringBuilder();
            buf.Append("CREATE ");
            if (index.IsUnique && (configSupportsFilteredIndex || !index.IsFilteredOnNotNull))
                buf.Append("UNIQUE ");
            buf.Append("INDEX ");
            buf.Append(config.QuoteName(index.Name));
            buf.Append(" ON ");
            buf.Append(config.QuoteName(index.Table.SqlName));
            // Adds the table's key columns to index.Columns itself, so the caller's definition
            // keeps them. Once the count exceeds one, a repeat call adds nothing more. This step
            // requires the table to have a PrimaryKeyIndex.
            if (!configSupportsFilteredIndex && index.IsFilteredOnNotNull && index.Columns.Count == 1)
            {
                foreach (ColumnDefinition pk in index.Table.PrimaryKeyIndex.Columns)
                    index.Columns.Add(pk);
            }
            buf.Append(" (");
            pastFirstColumn = true;
            foreach (ColumnDefinition column in index.Columns)
            {
                if (!pastFirstColumn)
                    buf.Append(", ");
                pastFirstColumn = false;
                buf.Append(config.QuoteName(column.SqlName));
            }
            buf.Append(")");

            // Example with filtered-index support: unique IX_A on column A of T gives CREATE
            // UNIQUE INDEX <IX_A> ON <T> (<A>) WHERE <A> IS NOT NULL. Without that support and
            // with key ID, the same index gives CREATE INDEX <IX_A> ON <T> (<A>, <ID>).
            if (configSupportsFilteredIndex)
            {
                if (index.IsFilteredOnNotNull)
                    if (index.Columns.Count == 1)
                    {
                        // We may or may not be the last column of the index, refer to the index column, not index.Columns[index.Columns.Count - 1] ...
                        buf.Append(" WHERE " + config.QuoteName(index.Columns[0].SqlName) + " IS NOT NULL");
                    }
            }
            return buf.ToString();
        }
    }
}
