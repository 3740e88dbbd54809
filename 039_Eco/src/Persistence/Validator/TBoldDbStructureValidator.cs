/*
 * Compares the tables and columns in the mapping's default database with the structure of the live
 * database, writing each difference to the validation log and adding script text to Remedy.
 * Validate opens the connection and caches the database's table names. It then walks every mapped
 * table: a table that is not found gets a CREATE TABLE script, and each column of a found table is
 * probed. A column that is present but does not allow null is also checked for existing null
 * values. The connection is closed in a finally block once the table loop starts.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Impl;
namespace Eco.Persistence.Validator
{
	using System.Linq;
	/// <summary>
  /// Compares the system mapping of tables and columns with the 
  /// actual tables in the database. Will identify missing tables, missing columns
  /// and null values in columns that do not allow null.
  /// Scripting for the remedy is provided.
	/// </summary>
  public class TBoldDbStructureValidator : TBoldDbValidator
  {
    /// <summary>
    /// All tables names in the database, keyed by the name in upper case. The value is
    /// the name in its original case.
    /// </summary>
    private Hashtable fAllTableNames;

    public TBoldDbStructureValidator(IDatabase Database, SystemPersistenceMapper Mapper)
      : base(Database, Mapper, false)
    {
      // Empty
    }

    protected override void Validate()
    {
      DataBase.Open();
      IList<string> afs = DataBase.AllTableNames("");
      // The cache is rebuilt on each Validate call. Keys are upper-cased with the invariant
      // culture so that the lookup ignores case, e.g. a database table "Person" is stored under
      // "PERSON" and matches a mapped SqlName of "person".
      fAllTableNames = new Hashtable();
      foreach (var name in afs)
      {
        fAllTableNames[name.ToUpper(CultureInfo.InvariantCulture)] = name;
      }
      try
      {
        // Each table's check runs before its "Checking table" log line, so any messages about that
        // table appear ahead of it.
        for (int i = 0; i < SystemSQLMapper.Mapping.DefaultDatabase.Tables.Count; i++)
        {
          ValidateTable(SystemSQLMapper.Mapping.DefaultDatabase.Tables[i]);
          TBoldDbValidator.ValidationLog(string.Format(CultureInfo.InvariantCulture, "Checking table {0}", SystemSQLMapper.Mapping.DefaultDatabase.Tables[i].SqlName));
        }
      }
      finally
      {
        this.DataBase.Close();
      }
    }

    private void ValidateColumnsForTable(TableDefinition BoldSQLTableDescription)
    {
      for (int i = 0; i < BoldSQLTableDescription.Columns.Count; i++)
      {
        ValidateColumn(BoldSQLTableDescription.Columns[i]);
      }
    }

    private void ValidateColumn(ColumnDefinition BoldSQLColumnDescription)
    {
      string columnTableName = DataBase.Config.QuoteName(BoldSQLColumnDescription.Table.SqlName);
      string columnName = DataBase.Config.QuoteName(BoldSQLColumnDescription.SqlName);
      bool found = false;
      IQuery q = DataBase.GetQuery();
      // The condition 1=2 matches no rows, so opening the query returns only the column layout and
      // never reads table data.
      q.AssignSqlText(string.Format("SELECT * FROM {0} WHERE 1=2", columnTableName));
      try
      {
        // Any exception from opening the query or looking up the field is swallowed, and found
        // stays false. Such a failure is reported as a missing column.
        try
        {
          q.Open();
          found = q.FieldByName(BoldSQLColumnDescription.Name) != null;
        }
        catch
        {
        }
        q.Close();
      }
      finally
      {
        DataBase.ReleaseQuery(q);
      }
      // A missing column gets an ALTER TABLE ... ADD script. A present column that is non-nullable
      // gets a null count. A present nullable column needs nothing more.
      if (!found)
      {
        TBoldDbValidator.ValidationLog(string.Format(CultureInfo.InvariantCulture, "Column missing: {0}.{1} (SQLType: {2})", columnTableName, columnName, BoldSQLColumnDescription.SqlType));
        Remedy.Add(string.Format("ALTER TABLE {0} ADD {1};", columnTableName, DbMetaSupport.SqlForColumn(BoldSQLColumnDescription, DataBase.Config)));
      }
      else if (!BoldSQLColumnDescription.AllowNull)
      {
        ValidateNotNullForColumn(BoldSQLColumnDescription);
      }
    }

    private void ValidateIndex(IndexDefinition BoldSQLIndexDescription)
    {
      // For the time being BoldDb dosent support updating indexes.
    }

    private void ValidateIndicesForTable(TableDefinition BoldSQLTableDescription)
    {
      for (int i = 0; i < BoldSQLTableDescription.Indices.Count; i++)
      {
        ValidateIndex(BoldSQLTableDescription.Indices[i]);
      }
    }

    private void ValidateNotNullForColumn(ColumnDefinition BoldSQLColumnDescription)
    {
      IQuery q = DataBase.GetQuery();
      string tableName = BoldSQLColumnDescription.Table.SqlName;
      string columnName = BoldSQLColumnDescription.SqlName;
      try
      {
        // Unlike ValidateColumn, this query uses the table and column names as they are, without
        // QuoteName.
        q.AssignSqlText(string.Format("SELECT count(*) FROM {0} WHERE {1} IS NULL", tableName, columnName));
        q.Open();
        // q[0] is the single count(*) field. It is converted to int, so a table with no nulls
        // yields 0 and adds no remedy.
        int nulls = Convert.ToInt32(q[0].Value);
        q.Close();
        if (nulls != 0)
        {
          TBoldDbValidator.ValidationLog(string.Format(CultureInfo.InvariantCulture, "{0} Null-values found in Table {1}, Column {2}: ", nulls.ToString(), tableName, columnName));
          // The text "<initial value>" is left in the script. Someone must replace it with a real
          // value before the UPDATE can run.
          Remedy.Add(string.Format("UPDATE {0} SET {1} = <initial value> WHERE {1} IS NULL;", tableName, columnName));
        }
      }
      finally
      {
        DataBase.ReleaseQuery(q);
      }
    }

    private void ValidateTable(TableDefinition BoldSQLTableDescription)
    {
      // The mapped SqlName is upper-cased the same way as the cache keys. Columns and indices are
      // checked only for tables that exist.
      if (fAllTableNames.Contains(BoldSQLTableDescription.SqlName.ToUpper(CultureInfo.InvariantCulture)))
      {
        ValidateColumnsForTable(BoldSQLTableDescription);
        ValidateIndicesForTable(BoldSQLTableDescription);
      }
      else
      {
        TBoldDbValidator.ValidationLog(string.Format(CultureInfo.InvariantCulture, "Table {0} does not exist", BoldSQLTableDescription.SqlName));
        Remedy.Add(DbMetaSupport.SqlForCreateTable(BoldSQLTableDescription, DataBase.Config));
      }
    }
  }
}
