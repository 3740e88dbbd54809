/*
 * Builds a persistent storage from a DatabaseDefinition, either by executing DDL against a live
 * IDatabase or by collecting the same SQL into a script list. CreatePersistentStorage validates
 * the definition, drops the tables chosen by an IConfigureCleanPS, creates every table with its
 * secondary indices, then writes each model table name into the table-name table. Schema changes
 * run inside a metadata transaction only when the config allows metadata changes in a transaction,
 * and the commit and rollback helpers check InTransaction, so they do nothing when no transaction
 * was started. Progress and outcomes are reported through SqlMetaLog.
 */
using System;
using System.Collections.Generic;

using Eco.Persistence.Impl;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using System.Globalization;
using Eco.Support;
using Eco.Logging;
using Eco.Globalization;
using Eco.Persistence.ORMapping;
using Eco.Exceptions;
using System.Data;

namespace Eco.Persistence.Impl
{
    public class TBoldCreateDatabaseSupport
    {
        /// <summary>
        /// Runs the CREATE TABLE text first so that the indices have a table to attach to, then
        /// issues one statement per index on the same query object.
        /// </summary>
        static public void CreateTable(Eco.Persistence.ORMapping.TableDefinition tableDef, IExecQuery Query, SqlDatabaseConfig config)
        {
            Query.AssignSqlText(DbMetaSupport.SqlForCreateTable(tableDef, config));
            Query.ExecSql();
            foreach (IndexDefinition index in tableDef.Indices)
            {
                // When the config says constraints go inside CREATE TABLE, primary indices get no
                // separate statement; every other index is always created here.
                if ((config.SupportsConstraintsInCreateTable) && (index.IsPrimary))
                    continue;
                Query.AssignSqlText(DbMetaSupport.SqlForSecondaryIndex(index, config));
                Query.ExecSql();
            }
        }
        #region CreatePS
        public static void CreatePersistentStorage(IDatabase db, IConfigureCleanPS configureCleanPS, DatabaseDefinition dbDef,
            SqlDatabaseConfig config, TableDefinition TableTable)
        {
            // Validation comes first, so an empty or untyped schema throws before any table is
            // dropped.
            ValidateDatabaseStructure(dbDef);
            CleanPersistentStorage(db, configureCleanPS, dbDef, config, TableTable);
            StartMetaDataTransaction(db, config);
            try
            {
                WeltaRia.Units.WeltaRia.SqlMetaLog("Creating tables");
                IExecQuery create = db.GetExecQuery();
                try
                {
                    foreach (TableDefinition tableDef in dbDef.Tables)
                        CreateTable(tableDef, create, config);
                }
                finally
                {
                    db.ReleaseExecQuery(create);
                }
                // Table creation must be committed before the table names are inserted, which run
                // in a separate data transaction below.
                CommitMetaDataTransaction(db);
            }
            catch (Exception)
            {
                // Rolls back only if a metadata transaction is active, then rethrows, so the
                // table-name phase never runs after a failed create.
                RollBackMetaDataTransaction(db);
                throw;
            }
            WeltaRia.Units.WeltaRia.SqlMetaLog("Initializing Default Persistent Storage");
            // With metadata transactions disabled, the table-name inserts also run without a
            // transaction and no commit is issued.
            if (EffectiveUseTransactions(config))
                db.StartTransaction();
            try
            {
                // Requires the table-name table to be among dbDef.Tables, since it is only created
                // in the loop above.
                AddTableNames(db, dbDef, TableTable);

                WeltaRia.Units.WeltaRia.SqlMetaLog(EcoTraceCategories.Separator);
                if (EffectiveUseTransactions(config))
                {
                    WeltaRia.Units.WeltaRia.SqlMetaLog(EcoTraceCategories.Separator);
                    WeltaRia.Units.WeltaRia.SqlMetaLog("Committing changes to initial data");
                    db.Commit();
                }
            }
            catch (System.Exception)
            {
                if (EffectiveUseTransactions(config))
                    db.RollBack();
                throw;
            }
        }

        static public void CleanPersistentStorage_DeleteTableSQL(string tableName, IExecQuery Query, SqlDatabaseConfig config)
        {
            // The table name is quoted by the config, so mixed-case or reserved names reach the
            // database in the form it expects.
            Query.AssignSqlText("DROP TABLE " + config.QuoteName(tableName));
            // A failed DROP is logged and swallowed, so one undroppable table does not stop the
            // rest of the cleanup.
            try
            {
                Query.ExecSql();
                WeltaRia.Units.WeltaRia.SqlMetaLog(
                    String.Format(
                        CultureInfo.InvariantCulture,
                        "Deleting Table: {0}",
                        tableName));
            }
            catch (Exception ex)
            {
                WeltaRia.Units.WeltaRia.SqlMetaLog(
                    String.Format(
                        CultureInfo.InvariantCulture,
                        "Error Deleting Table {0}: {1}",
                        tableName,
                        ex.ToString()));
            }
        }

        static public void CleanPersistentStorage(IDatabase db, IConfigureCleanPS configureCleanPS, DatabaseDefinition dbDef, SqlDatabaseConfig config,
            TableDefinition tabletable)
        {
            WeltaRia.Units.WeltaRia.SqlMetaLog("Cleaning Persistent Storage");
            var KnownTables = new List<string>();
            // KnownTables receives the names already recorded in the table-name table, or stays
            // empty if that table is missing.
            InitializeKnownSystemtables(KnownTables, db, configureCleanPS, dbDef, config, tabletable);

            var DbAllTables = db.AllTableNames("");

            // Maps each upper-cased name to the name as the database returned it; a later name
            // that differs only in case overwrites an earlier one.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (string dbtable in DbAllTables)
                dict[dbtable.ToUpper(CultureInfo.InvariantCulture)] = dbtable;

            var matchingTableNames = new List<string>();
            foreach (string name in DbAllTables)
            {
                // With no prefix, every database table is a candidate; with a prefix such as
                // "T1_", "T1_Person" is a candidate and "Other" is not.
                if (String.IsNullOrEmpty(config.MultiTenantPrefix))
                    matchingTableNames.Add(name);
                else
                {
                    if (name.StartsWith(config.MultiTenantPrefix))
                        matchingTableNames.Add(name);
                }
            }

            var ModelTables = new List<string>();
            foreach (TableDefinition table in dbDef.Tables)
            {
                ModelTables.Add(table.Name);
            }
            // The strategy object decides the deletions from three lists: candidate database
            // tables, names recorded by earlier runs, and the current model's names.
            IList<string> tablesToDelete = configureCleanPS.DetermineTablesToDelete(matchingTableNames, KnownTables, ModelTables);
            //make tablesToDelete upcase
            for (int i = 0; i < tablesToDelete.Count; ++i)
                tablesToDelete[i] = tablesToDelete[i].ToUpper(CultureInfo.InvariantCulture);
            StartMetaDataTransaction(db, config);
            try
            {
                IExecQuery delete = db.GetExecQuery();
                try
                {
                    // Only candidate tables are considered, so tables outside the tenant prefix
                    // are neither dropped nor logged.
                    for (int i = 0; i < matchingTableNames.Count; i++)
                    {
                        string tableName = matchingTableNames[i];
                        // Restore original case:
                        if (dict.ContainsKey(tableName))
                            tableName = dict[tableName];
                        if (tablesToDelete.Contains(tableName.ToUpper(CultureInfo.InvariantCulture)))
                        {
                            CleanPersistentStorage_DeleteTableSQL(tableName, delete, config);
                        }
                        else
                        {
                            WeltaRia.Units.WeltaRia.SqlMetaLog(
                                String.Format(
                                    CultureInfo.InvariantCulture,
                                    "Keeping Table: {0}",
                                    tableName));
                        }
                    }
                }
                finally
                {
                    db.ReleaseExecQuery(delete);
                }
                // Reached only if the loop and the query release both succeed, since failed DROPs
                // are already absorbed inside CleanPersistentStorage_DeleteTableSQL.
                CommitMetaDataTransaction(db);
            }
            catch (Exception)
            {
                RollBackMetaDataTransaction(db);
                throw;
            }
            WeltaRia.Units.WeltaRia.SqlMetaLog(EcoTraceCategories.Separator);
        }

        static public void AddTableNames(IDatabase db, DatabaseDefinition dbDef, TableDefinition tableTable)
        {
            WeltaRia.Units.WeltaRia.SqlMetaLog("Writing TableNames");
            // The mapper for string converts each table name into a parameter value, so the
            // inserted values use the same representation as other string attributes.
            ISingleColumnAttributemapping TableNameAttributeMapping = db.Config.PersistenceMappers.GetMapperDictionary().FindEnsuredSingleColumnMappingByType(typeof(string));
            IExecQuery create = db.GetExecQuery();
            try
            {
                // The statement text is assigned once and re-executed per table, with only the
                // TABLENAME parameter changing between executions.
                create.AssignSqlText(String.Format("INSERT INTO {0} (TABLENAME) VALUES (:TABLENAME)", db.Config.QuoteName(tableTable.SqlName)));
                foreach (TableDefinition tableDef in dbDef.Tables)
                {
                    IDataParameter TableName = create.ParamByName("TABLENAME");
                    TableNameAttributeMapping.ValueToParameter(tableDef.Name, TableName);
                    create.ExecSql();
                }
            }
            finally
            {
                db.ReleaseExecQuery(create);
            }
        }
        #endregion CreatePS


        /// <summary>
        /// Produces the same statements as CreatePersistentStorage without touching a database and
        /// without the cleanup step, appending each statement followed by an optional separator.
        /// </summary>
        public static void GenerateDatabaseScript(DatabaseDefinition dbDef, SqlDatabaseConfig config, IList<string> Script, TableDefinition tableTable)
        {
            ValidateDatabaseStructure(dbDef);
            foreach (TableDefinition tableDef in dbDef.Tables)
            {
                Script.Add(DbMetaSupport.SqlForCreateTable(tableDef, config));
                AddScriptSeparator(Script, config);
                foreach (IndexDefinition index in tableDef.Indices)
                {
                    if ((config.SupportsConstraintsInCreateTable) && (index.IsPrimary))
                        continue;
                    Script.Add(DbMetaSupport.SqlForSecondaryIndex(index, config));
                    AddScriptSeparator(Script, config);
                }
            }
            GenerateScriptForTableNames(dbDef, config, Script, tableTable);
        }

        public static void GenerateScriptForTableNames(DatabaseDefinition dbDef, SqlDatabaseConfig config, IList<string> Script, TableDefinition tableTable)
        {
            foreach (TableDefinition tableDef in dbDef.Tables)
            {
                // Values are inlined rather than parameterised, so single quotes are doubled, e.g.
                // O'Brien becomes 'O''Brien'; the statement ends with the config's terminator.
                Script.Add(String.Format("INSERT INTO {0} (TABLENAME) VALUES ('{1}'){2}", tableTable.SqlName, tableDef.Name == null ? null : tableDef.Name.Replace("'", "''"), config.SqlScriptTerminator));
                AddScriptSeparator(Script, config);
            }
        }

        public static void InitializeKnownSystemtables(IList<string> KnownTables, IDatabase db, IConfigureCleanPS configureCleanPS, DatabaseDefinition dbDef,
            SqlDatabaseConfig config, TableDefinition tableTable)
        {
            // Skips reading entirely when the table-name table does not exist yet, as on a first
            // creation.
            if (db.TableExists(tableTable.SqlName))
            {
                IQuery query = db.GetQuery();
                try
                {
                    query.AssignSqlText(String.Format("SELECT {0} FROM {1}", config.QuoteName("TABLENAME"), config.QuoteName(tableTable.SqlName)));
                    try
                    {
                        query.Open();
                        try
                        {
                            // Reads the first column of each row as a string and appends it to the
                            // caller's list.
                            while (!query.Eof)
                            {
                                KnownTables.Add((string)query[0].Value);
                                query.Next();

                            }
                        }
                        finally
                        {
                            query.Close();
                        }
                    }
                    catch
                    {

                    }
                }
                finally
                {
                    db.ReleaseQuery(query);
                }
            }
        }

        public static bool EffectiveUseTransactions(SqlDatabaseConfig config)
        {
            return config.AllowMetadataChangesInTransaction;
        }

        public static void AddScriptSeparator(IList<string> Script, SqlDatabaseConfig config)
        {
            // A null or empty separator adds nothing, so the script then holds only statements,
            // each ending with its own terminator.
            if (!String.IsNullOrEmpty(config.SqlScriptSeparator))
            {
                Script.Add(config.SqlScriptSeparator);
            }
        }

        public static void CommitMetaDataTransaction(IDatabase db)
        {
            // Guarding on InTransaction lets callers invoke this unconditionally, even when
            // StartMetaDataTransaction started nothing.
            if (db.InTransaction)
            {
                WeltaRia.Units.WeltaRia.SqlMetaLog("Committing changes to metadata");
                db.Commit();
            }
        }


        public static void RollBackMetaDataTransaction(IDatabase db)
        {
            if (db.InTransaction)
            {
                WeltaRia.Units.WeltaRia.SqlMetaLog("Rolling back changes to metadata");
                db.RollBack();
            }
        }

        public static void StartMetaDataTransaction(IDatabase db, SqlDatabaseConfig config)
        {
            if (EffectiveUseTransactions(config))
                db.StartTransaction();
        }

        /// <summary>
        /// Collects every problem before throwing, so one exception lists all untyped columns at
        /// once, one per line.
        /// </summary>
        public static void ValidateDatabaseStructure(DatabaseDefinition dbDef)
        {
            var message = new List<string>();
            // A null definition and a definition with no tables produce the same message.
            if (dbDef == null)
            {
                message.Add("The schema to be produced contains no tables. Possible causes: Model is empty, all classes are transient or no packages selected.");
            }
            else
            {
                bool hasTables = false;
                foreach (TableDefinition tableDef in dbDef.Tables)
                {
                    hasTables = true;
                    foreach (ColumnDefinition column in tableDef.Columns)
                    {
                        if (String.IsNullOrEmpty(column.SqlType))
                        {
                            message.Add(
                                String.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0}.{1} has no column type",
                                    tableDef.Name,
                                    column.Name));
                        }
                    }
                }
                if (!hasTables)
                    message.Add("The schema to be produced contains no tables. Possible causes: Model is empty, all classes are transient or no packages selected.");
            }
            if (message.Count > 0)
            {
                throw new EcoException(EcoSupport.StringsToLines(message));
            }
        }
    }
}
