/*
 * Reads a live database's metadata through ADO.NET into model objects (Database, Schema, Table,
 * Column, Index, ForeignKey) created in a fresh DbReverseEcoSpace. ReverseDbStep1 drives a run: it
 * resets the caches, builds the ecospace, the engine's persistence mapper and a pooled connection,
 * and runs the Initialize hook. It then loads tables, columns, indices and foreign keys in that
 * order, and finally closes and returns the connection. The order matters because each step finds
 * tables and columns only through the lookup dictionaries that the earlier steps filled.
 * Subclasses supply the mapper, the reflector name and database-name parsing, and can override the
 * schema-collection column names and any loading step.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.ComponentModel.Design;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using System.Windows.Forms;
using Eco.Services;
using System.Text;

namespace Eco.Modlr.DbReverse
{
  public abstract class DbReflector
  {
    /// <summary>
    /// Keys ignore case, so a lookup by reflector name matches whatever casing ReflectorName
    /// returns.
    /// </summary>
    public static Dictionary<string, DbReflector> m_DbReflectionDictionary = new Dictionary<string, DbReflector>(StringComparer.OrdinalIgnoreCase);

    /// <summary>Every reflector of this assembly is registered under its name: the engines a database can be reversed from.</summary>
    static DbReflector()
    {
      foreach (DbReflector reflector in new DbReflector[] { new MySqlReflector(), new PostgresSQLReflector(), new ODBCReflector(), new FirebirdReflector(), new OracleReflector() })
        reflector.RegisterReflector();
    }
    public static Dictionary<string, DbReflector> DbReflectionDictionary
    {
      get { return m_DbReflectionDictionary; }
    }

    /// <summary>
    /// The current run's ecospace, set by InitializeReflector; every model object is created in it.
    /// </summary>
    private IEcoServiceProvider sp;
    private Database db;
    protected DbConnection connection;
    private IDatabase database;
    private DbReverseEcoSpace ecoSpace;

    /// <summary>
    /// The model built by the last ReverseDbStep1; null after Reset until the next run.
    /// </summary>
    public Database Database
    {
      get { return db; }
    }

    private PersistenceMapperAdo2 pmapper;
    public PersistenceMapperAdo2 PMapper
    {
      get { return pmapper; }
    }

    public DbReverseEcoSpace EcoSpace
    {
      get { return ecoSpace; }
    }

    protected IEcoServiceProvider ServiceProvider { get { return this.sp; } }


    /// <summary>
    /// Lookup caches keyed by full table name, schema name, "table.column", "table.index" and
    /// foreign key name; Reset clears them all (a schema kept would belong to the previous run's ecospace).
    /// </summary>
    private Dictionary<string, Table> tables = new Dictionary<string, Table>();
    private Dictionary<string, Schema> schemas = new Dictionary<string, Schema>();
    private Dictionary<string, Column> columns = new Dictionary<string, Column>();
    private Dictionary<string, Index> indices = new Dictionary<string, Index>();
    private Dictionary<string, ForeignKey> foreignKeys = new Dictionary<string, ForeignKey>();

    public DbReflector()
    {
    }


    /// <summary>
    /// Get-or-create by full name, creating the schema on first use as well. For example, schema
    /// "dbo" and table "Orders" are keyed as "[dbo].[Orders]".
    /// </summary>
    protected Table EnsureTable(string schema, string tableName)
    {
      string fullTableName = GenerateFullTableName(schema, tableName);
      if (tables.ContainsKey(fullTableName))
        return tables[fullTableName];
      Table t = new Table(sp);
      t.Name = tableName;
      t.Schema = EnsuredSchema(schema);

      tables[fullTableName] = t;
      return t;
    }

    private Schema EnsuredSchema(string schemaName)
    {
      if (schemas.ContainsKey(schemaName))
        return schemas[schemaName];
      Schema s = new Schema(sp);
      s.Database = this.db;
      s.Name = schemaName;
      schemas[schemaName] = s;
      return s;

    }

    /// <summary>
    /// Unlike GetTable2, an unknown table raises ArgumentException instead of returning null.
    /// </summary>
    protected Table GetEnsuredTable(string schema, string tableName)
    {
      Table table = GetTable2(schema, tableName);
      if (table == null)
      {
        throw new ArgumentException("Unknown table: " + tableName + " schema: " + schema, "tableName");
      }
      return table;
    }

    /// <summary>
    /// With a schema, both parts are trimmed, bracketed and have any ']' doubled: schema "a]b" and
    /// table " T " give "[a]]b].[T]". With an empty schema only the trimmed table name is returned.
    /// The same text is used as the FROM target in DetermineColumnTypes, so an override changes
    /// both the cache keys and the SQL quoting.
    /// </summary>
    public virtual string GenerateFullTableName(string schema, string tableName)
    {
      var fullTableName = schema != "" ? String.Format("[{0}].[{1}]", schema.Trim().Replace("]", "]]"), tableName.Trim().Replace("]", "]]")) : tableName.Trim();
      return fullTableName; 
    }

    protected Table GetTable2(string schema, string tableName)
    {
      var fullTableName = GenerateFullTableName(schema, tableName); 
      if (tables.ContainsKey(fullTableName))
        return tables[fullTableName];
      else
        return null;
    }

    /// <summary>
    /// The trimmed name is used both in the cache key and as the stored index name.
    /// </summary>
    protected Index EnsuredIndex(Table table, string indexName)
    {
      indexName = indexName.Trim();
      // Indexes and columns are keyed by the table's full name, as tables are, so equal table
      // names in two schemas keep their own entries.
      string indexName2 = GenerateFullTableName(table.Schema.Name, table.Name) + "." + indexName;
      if (indices.ContainsKey(indexName2))
        return indices[indexName2];
      Index index = new Index(sp);
      index.Table = table;
      index.Name = indexName;
      indices[indexName2] = index;
      return index;
    }

    /// <summary>
    /// Returns null for a column that GetColumns did not register, for example one belonging to a
    /// view or to a table that was not loaded.
    /// </summary>
    protected Column GetColumn(Table table, string columnName)
    {
      string name = GenerateFullTableName(table.Schema.Name, table.Name) + "." + columnName.Trim();
      if (columns.ContainsKey(name))
        return columns[name];
      else
        return null;
    }


    /// <summary>
    /// Keyed by name only, so the several rows of one multi-column key return the same object, and
    /// each row adds another column pair to it.
    /// </summary>
    protected ForeignKey EnsuredFK(string fkName)
    {
      fkName = fkName.Trim();
      if (foreignKeys.ContainsKey(fkName))
        return foreignKeys[fkName];

      ForeignKey fk = new ForeignKey(sp);
      fk.Name = fkName;
      foreignKeys[fkName] = fk;
      return fk;
    }

    private void GetSchemaForDebugging()
    {
      DataTable schemaTable = this.connection.GetSchema();
      StringCollection tableNames = new StringCollection();
      foreach (System.Data.DataRow row in schemaTable.Rows)
      {
        tableNames.Add((string)row[0]);
      }
    }

    protected abstract string PMapperAssembly { get; }
    protected abstract string PMapperTypeName { get; }
    /// <summary>
    /// Serves as the registry key and as the ToString text.
    /// </summary>
    protected abstract string ReflectorName { get; }

    /// <summary>
    /// Clears only per-run state. The ecoSpace and pmapper are replaced, not cleared, by
    /// InitializeReflector.
    /// </summary>
    public virtual void Reset()
    {
      this.sp = null;
      this.connection = null;
      this.db = null;

      this.tables.Clear();
      this.schemas.Clear();
      this.columns.Clear();
      this.indices.Clear();
      this.foreignKeys.Clear();

    }

    public void RegisterReflector()
    {
      // A reflector registered later under the same name replaces the earlier one.
      DbReflectionDictionary[ReflectorName] = this;
    }

    public override string ToString()
    {
      return ReflectorName;
    }

    /// <summary>
    /// Runs after the mapper and connection exist but before the connection is opened.
    /// </summary>
    protected virtual void Initialize()
    {
    }

    private void InitializeReflector(string connectionString, ITypeResolutionService trs)
    {
      // Caches are cleared first, because objects kept from an earlier run would belong to that
      // run's ecospace.
      Reset();

      this.ecoSpace = new DbReverseEcoSpace();
      // The ecospace is made active before Database and later model objects are created with it as
      // their service provider.
      this.ecoSpace.Active = true;
      this.sp = this.ecoSpace;

      this.db = new Database(this.sp);
      this.pmapper = CreatePersistenceMapper(trs);
      InitPersistenceMapper(pmapper);
      pmapper.ConnectionString = connectionString;

      pmapper.RunTimeMappingProvider = new DefaultORMappingBuilder();
      // This pooled connection must go back through FinalizeReflector.
      database = pmapper.ConnectionPool.RetrieveClosedDatabaseConnection(true);
      connection = database.DbConnection as DbConnection;
      // Falls back to an empty name when the subclass cannot find one.
      this.db.Name = (GetDatabaseNameFromConnectionString(connection.ConnectionString) != null) ? GetDatabaseNameFromConnectionString(connection.ConnectionString) : "";
      this.db.ConnectionString = connection.ConnectionString;
    }

    /// <summary>
    /// Runs before the connection string and mapping provider are set on the mapper.
    /// </summary>
    protected virtual void InitPersistenceMapper(PersistenceMapperAdo2 pmapper)
    {
    }

    /// <summary>
    /// Only the connection is released; the Database and caches stay readable until the next Reset.
    /// </summary>
    private void FinalizeReflector()
    {
      pmapper.ConnectionPool.ReturnDatabaseConnection(database);
      this.connection = null;
    }

    public string GetDatabaseNameFromConnectionString(string connectionString)
    {
      StringDictionary connectionStringDict = new StringDictionary();
      // Splits on ';' and then at the first '=', so "Server=h;Database=shop;Options=a=b" yields
      // server=h, database=shop and options=a=b. Pieces without '=' are skipped and spaces are not
      // trimmed. StringDictionary ignores key case, and a repeated key keeps its last value.
      string[] sa = connectionString.Split(new char[] { ';' });
      foreach (string keyValueString in sa)
      {
        string[] keyValue = keyValueString.Split(new char[] { '=' }, 2);
        if (keyValue.Length == 2)
          connectionStringDict[keyValue[0]] = keyValue[1];
      }
      return InternalGetDatabaseNameFromConnectionString(connectionStringDict);
    }
    protected abstract string InternalGetDatabaseNameFromConnectionString(StringDictionary connectionString);
    public abstract PersistenceMapperAdo2 CreatePersistenceMapper(ITypeResolutionService trs);

    public void ReverseDbStep1(string connectionString, ITypeResolutionService trs, IProgressBar bar)
    {
      // The progress bar must be set first, because every loading step reports to it.
      this.progressBar = bar;
      // Initialization runs before the try, so an exception there skips the close in the finally
      // block.
      InitializeReflector(connectionString, trs);
      Initialize();
      try
      {
        connection.Open();
        // Tables come first because columns are kept only for known tables. Columns come next
        // because indices and foreign keys look them up.
        GetTables();
        GetColumns();
        GetIndices();
        GetForeignKeys();
      }
      finally
      {
        connection.Close();
        FinalizeReflector();
      }
    }

    /// <summary>
    /// Expects one row per index column with table_name, column_name, index_name, is_primary_key,
    /// is_unique and an optional table_schema. The primary key and unique flags are rewritten by
    /// every row of the same index.
    /// </summary>
    protected void GetIndicesWithQuery(string query)
    {
      using (DbCommand cmd = this.connection.CreateCommand())
      {
        cmd.CommandText = query;
        using (DataTable resTable = new DataTable())
        {
          this.progressBar.Init("Loading indices, step 3/4");
          using (System.Data.Common.DbDataReader reader = cmd.ExecuteReader())
          {
            // The whole result is buffered, so the reader is closed before any model objects are
            // built from it.
            resTable.Load(reader);
            reader.Close();
          }
          this.progressBar.Init(resTable.Rows.Count);
          foreach (System.Data.DataRow row in resTable.Rows)
          {
            // A row naming a table that GetTables did not load raises ArgumentException here.
            Table t = GetEnsuredTable(GetString(row, "table_schema", ""), GetString(row, "table_name"));
            if (t != null)
            {
              Column col = GetColumn(t, GetString(row, "column_name"));
              if (col != null)
              {
                Index i = EnsuredIndex(t, GetString(row, "index_name"));
                i.Columns.Add(col);
                i.PrimaryKey = GetBool(row, "is_primary_key");
                i.Unique = GetBool(row, "is_unique");
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Expects one row per column pair. Source and target columns are appended in row order, so
    /// pairs line up by position within each key. A row is skipped when either table is unknown,
    /// and only the pair is skipped when either column is unknown.
    /// </summary>
    protected void GetForeignKeysUsingQuery(string query)
    {
      using (DbCommand cmd = this.connection.CreateCommand())
      {
        cmd.CommandText = query;

        using (DataTable resTable = new DataTable())
        {
          this.progressBar.Init("Loading foreign keys, step 3/4");
          using (System.Data.Common.DbDataReader reader = cmd.ExecuteReader())
          {
            resTable.Load(reader);
            reader.Close();
          }
          this.progressBar.Init(resTable.Rows.Count);
          foreach (System.Data.DataRow row in resTable.Rows)
          {
            this.progressBar.StepIt();
            Table fromTable = GetTable2(GetString(row, this.ColumnSchemaName, ""), GetString(row, "table_name"));
            Table targetTable = GetTable2(GetString(row, "reference_table_schema", ""), GetString(row, "reference_table_name"));
            if (fromTable != null && targetTable != null)
            {
              ForeignKey fk = EnsuredFK(GetString(row, "foreign_key_name"));
              fk.Table = fromTable;
              Column sourceColumn = GetColumn(fk.Table, GetString(row, "column_name"));
              Column targetColumn = GetColumn(targetTable, GetString(row, "reference_column_name"));
              if (sourceColumn != null && targetColumn != null)
              {

                fk.SourceColumns.Add(sourceColumn);
                fk.TargetColumns.Add(targetColumn);
              }
            }
          }
        }
      }

    }


    protected virtual void GetForeignKeys()
    {
      DataTable schemaTable = this.connection.GetSchema(ForeignKeyCollectionName);
      foreach (System.Data.DataRow row in schemaTable.Rows)
      {
      }
    }

    /// <summary>
    /// Works in two passes: the Indexes collection sets each index's flags, and IndexColumns adds
    /// its columns. EnsuredIndex matches the two passes by table and index name. The progress total
    /// is the sum of both row counts.
    /// </summary>
    protected virtual void GetIndices()
    {
      this.progressBar.Init("Loading indices, step 3/4");
      DataTable indexTable = connection.GetSchema("Indexes");
      DataTable indexColumnTable = connection.GetSchema("IndexColumns");
      this.progressBar.Init(indexTable.Rows.Count + indexColumnTable.Rows.Count);
      foreach (DataRow row in indexTable.Rows)
      {
        this.progressBar.StepIt();
        Table t = GetTable2(GetString(row, this.IndexSchemaName, ""), GetString(row, "TABLE_NAME"));
        if (t != null)
        {
          Index i = EnsuredIndex(t, GetString(row, "INDEX_NAME"));
          i.PrimaryKey = DeterminePrimaryKey(row);
          i.Unique = DetermineUniqueness(row);
        }
      }
      foreach (DataRow row in indexColumnTable.Rows)
      {
        this.progressBar.StepIt();
        Table t = GetTable2(GetString(row, this.IndexSchemaName, ""), GetString(row, "TABLE_NAME"));
        if (t != null)
        {
          Index i = EnsuredIndex(t, GetString(row, "INDEX_NAME"));
          Column col = GetColumn(t, GetString(row, "COLUMN_NAME"));
          if (col != null)
            i.Columns.Add(col);
        }
      }
    }

    protected virtual bool DetermineUniqueness(DataRow r)
    {
      // GetBool reads a null or DBNull value as false.
      return this.GetBool(r, this.IndexUniqueName);
    }

    protected virtual bool DeterminePrimaryKey(DataRow r)
    {
      return this.GetBool(r, this.IndexPrimaryKeyName);
    }

    protected virtual void GetTables()
    {
      this.progressBar.Init("Loading tables, step 1/4");
      // Views are left out by IsTable. The schema is read only when the collection has a column
      // named ColumnSchemaName; otherwise tables are keyed by name alone.
      DataTable schemaTable = GetSchema("TABLES");
      this.progressBar.Init(schemaTable.Rows.Count);
      foreach (DataRow row in schemaTable.Rows)
      {
        this.progressBar.StepIt();
        if (this.IsTable(row))
        {
          string schema = "";
          if (schemaTable.Columns.Contains(this.ColumnSchemaName))
            schema = GetString(row, this.ColumnSchemaName, "");
          Table t = EnsureTable(schema, GetString(row, "TABLE_NAME"));
          ExtractSystemTableInfo(row, t);
        }
      }
    }

    /// <summary>The connection's schema collection of tables or columns that GetTables and GetColumns read.</summary>
    protected virtual DataTable GetSchema(string collectionName)
    {
      return this.connection.GetSchema(collectionName);
    }

    protected virtual bool IsTable(DataRow row)
    {
      // A collection without TABLE_TYPE counts every row as a table; otherwise only the exact
      // value "VIEW" is excluded.
      if (row.Table.Columns.Contains("TABLE_TYPE"))
      {
        string tt = (string)row["TABLE_TYPE"];
        return tt != "VIEW";
      }
      else
        return true;
    }

    protected virtual void ExtractSystemTableInfo(DataRow row, Table table)
    {
      string tt = GetString(row, "TABLE_TYPE", "");
      // True only for exactly "SystemTable"; a missing TABLE_TYPE column reads as "" and gives
      // false.
      table.SystemTable = tt == "SystemTable";
    }

    protected virtual void GetColumns()
    {
      this.progressBar.Init("Loading columns, step 2/4");
      DataTable schemaTable = GetSchema("Columns");

      // Ten units are reserved per table to match StepIt(10) in the second phase; for example, 200
      // column rows and 5 tables give 250.
      this.progressBar.Init(schemaTable.Rows.Count + tables.Values.Count * 10);

      foreach (DataRow row in schemaTable.Rows)
      {
        this.progressBar.StepIt();
        string tableName = (string)row["TABLE_NAME"];
        string schemaName = GetString(row, this.ColumnSchemaName, "");
        var targetTable = GetTable2(schemaName, tableName);
        if (targetTable != null)
        {
          // The column is created in the same service provider as its table.
          Column col = new Column(targetTable.AsIObject().ServiceProvider);
          col.Name = (string)row["COLUMN_NAME"];

          ExtractColumnType(row, col);
          col.Table = targetTable;

          // The key has the same form that GetColumn builds.
          columns[GenerateFullTableName(targetTable.Schema.Name, targetTable.Name) + "." + col.Name] = col;
        }
      }
      StringBuilder errors = new StringBuilder();
      foreach (Table t in tables.Values)
      {
        this.progressBar.StepIt(10);
        // Errors from one table are collected so the other tables are still inspected, and all of
        // them are shown in a single message box afterwards.
        try
        {
          DetermineColumnTypes(t, errors);
        }
        catch (Exception ex)
        {
          errors.AppendLine(ex.Message);
        }
      }
      if (errors.Length > 0)
        MessageBox.Show("There were problems detecting metadata for columns. Some columns may have incorrect types in the model. See details:" + Environment.NewLine + errors.ToString());
    }

    protected virtual void ExtractColumnType(DataRow row, Column col)
    {
      col.SqlType = (string)row[this.ColumnDataTypeString];
      // Precision, scale and length default to -1 when the value is null or DBNull.
      col.Scale = GetInt(row, this.ColumnNumericScale, -1);
      col.Precision = GetInt(row, this.ColumnNumericPrecision, -1);
      col.CharacterLength = GetInt(row, this.ColumnCharLength, -1);
      // Nullable only for exactly "YES".
      col.IsNullable = (string)row["IS_NULLABLE"] == "YES";
    }

    protected int GetInt(DataRow r, string columnName, int defaultValue)
    {
      // This read is outside the try, so a missing column throws instead of returning the default.
      object value = r[columnName];

      if (value == null || value == DBNull.Value)
        return defaultValue;
      else
      {
        try
        {
          // 64-bit values go through Int64Converter. Any conversion exception is shown in a
          // message box, and the default value is returned.
          if (value is ulong || value is long)
          {
            System.ComponentModel.Int64Converter ic = new System.ComponentModel.Int64Converter();
            return (int)ic.ConvertTo(value, typeof(int));
          }
          return System.Convert.ToInt32(value);
        }
        catch (Exception ex)
        {
          MessageBox.Show("Trying GetInt but got this error:" + ex.Message + ". The value we tried to convert was " + (value == null ? "null" : value.GetType().Name));
          return defaultValue;
        }

      }
    }

    protected bool GetBool(DataRow r, string columnName)
    {
      object value = r[columnName];
      if (value == null || value == DBNull.Value)
        return false;
      else
        return System.Convert.ToBoolean(value);
    }

    protected string GetString(DataRow r, string columnName, string defaultValue)
    {
      // A missing column or a null value gives the default, but a non-string value throws
      // InvalidCastException.
      if (r.Table.Columns.Contains(columnName))
      {
        object value = r[columnName];
        if (value == null || value == DBNull.Value)
          return defaultValue;
        else
          return (string)value;
      }
      else
        return defaultValue;
    }
    protected string GetString(DataRow r, string columnName)
    {
      return GetString(r, columnName, null);
    }

    protected virtual void DetermineColumnTypes(Table table, StringBuilder errors)
    {
      DbCommand comm = this.connection.CreateCommand();
      // The always-false WHERE returns no rows, only result metadata. KeyInfo asks the provider
      // for extra column details such as auto-increment.
      comm.CommandText = string.Format("SELECT * FROM {0} WHERE 1=2", GenerateFullTableName(table.Schema.Name, table.Name));
      try
      {
        System.Data.Common.DbDataReader reader = comm.ExecuteReader(CommandBehavior.KeyInfo);
        DataTable schemaTable = reader.GetSchemaTable();
        reader.Close();
        Dictionary<string, Column> cols = new Dictionary<string, Column>();
        // Add throws on duplicate column names; the outer catch then records the whole table as
        // failed.
        foreach (Column col in table.Columns)
          cols.Add(col.Name, col);
        foreach (DataRow row in schemaTable.Rows)
        {
          string colName = (string)row["ColumnName"];
          try
          {
            // Column names are matched exactly. A schema row without a matching model column is
            // ignored.
            if (cols.ContainsKey(colName))
            {
              Column col = cols[colName];
              Type t = (Type)row["DataType"];
              col.ClrType = t.FullName;
              DetermineAutoInc(row, col);
            }
          }
          catch (Exception ex)
          {
            errors.AppendFormat("Failed to inspect column meta data for column {0}.{1}:", GenerateFullTableName(table.Schema.Name, table.Name), colName);
            errors.AppendLine();
            errors.AppendLine(ex.Message);
          }
        }
      }
      catch (Exception ex)
      {
        errors.AppendFormat("Failed to inspect column meta data for table {0}:", GenerateFullTableName(table.Schema.Name, table.Name));
        errors.AppendLine();
        errors.AppendLine(ex.Message);
      }
    }
    protected virtual void DetermineAutoInc(DataRow r, Column col)
    {
      // The cast throws when the value is DBNull; DetermineColumnTypes records that as a
      // per-column error and continues.
      col.IsAutoInc = (bool)r["IsAutoIncrement"];
    }

    protected virtual string ForeignKeyCollectionName
    {
      get
      {
        return "ForeignKeys";
      }
    }

    /// <summary>
    /// The names below are columns of the ADO.NET schema collections and can be overridden per
    /// engine.
    /// </summary>
    protected virtual string IndexPrimaryKeyName
    {
      get
      {
        return "Primary";
      }
    }

    protected virtual string IndexUniqueName
    {
      get
      {
        return "Unique";
      }
    }

    protected virtual string IndexSchemaName
    {
      get
      {
        return "TABLE_SCHEMA";
      }
    }

    protected virtual string TableSchemaName
    {
      get
      {
        return "TABLE_SCHEMA";
      }
    }

    /// <summary>
    /// Also names the source schema column in GetTables and in the foreign key query.
    /// </summary>
    protected virtual string ColumnSchemaName
    {
      get
      {
        return "TABLE_SCHEMA";
      }
    }

    protected virtual string ColumnDataTypeString
    {
      get
      {
        return "DATA_TYPE";
      }

    }

    protected virtual string ColumnNumericScale
    {
      get
      {
        return "NUMERIC_SCALE";
      }
    }

    protected virtual string ColumnNumericPrecision
    {
      get
      {
        return "NUMERIC_PRECISION";
      }
    }

    protected virtual string ColumnCharLength
    {
      get
      {
        return "CHARACTER_MAXIMUM_LENGTH";
      }
    }

    /// <summary>
    /// Null until ReverseDbStep1 assigns it.
    /// </summary>
    protected IProgressBar progressBar;


}
}
