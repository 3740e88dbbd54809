/*
 * Collects schema-evolution operations (added and dropped tables, columns and indices, copied,
 * moved and deleted instances, raw SQL) and replays them either against a connected database or
 * into a text script. UpdateDatabase and GenerateScript set the target (fDataBase or fScript) and
 * fSQLDataBaseConfig, then Execute runs four phases in a fixed order. The phases are extend
 * schema, adjust contents, extra statements and reduce schema, so new tables and columns exist
 * before data moves into them and old ones are dropped only afterwards. The queued operation
 * objects hold this script and call back Comment and ExecuteSQL, which write to whichever target
 * is set. OptimizeScript can chain moves through AlsoMoveData before execution.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Eco.Interfaces;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Support;
using static WeltaRia.Units.WeltaRia;

namespace Eco.Persistence.Evolutor
{
	public class TBoldDataBaseEvolutorScript
	{
		// ARRAY ACCESS METHODS
		public bool UnSupervisedTryToRepairOnScript { get; set; }

		/// <summary>
		/// Typed accessors cast the untyped ArrayList entries; `as` yields null if an entry is of
		/// another type.
		/// </summary>
		protected TBoldAddTable GetAddedTables(int index)
		{
			return (fAddedTables[index] as TBoldAddTable);
		}

		protected TBoldAddColumn GetAddedColumns(int index)
		{
			return (fAddedColumns[index] as TBoldAddColumn);
		}

		protected TBoldDropTable GetDroppedTables(int index)
		{
			return (fDroppedTables[index] as TBoldDropTable);
		}

		protected TBoldDropColumn GetDroppedColumns(int index)
		{
			return (fDroppedColumns[index] as TBoldDropColumn);
		}

		protected TBoldCopyInstances GetCopiedInstances(int index)
		{
			return (fCopiedInstances[index] as TBoldCopyInstances);
		}

		protected TBoldMoveData GetMovedData(int index)
		{
			return (fMovedData[index] as TBoldMoveData);
		}

		protected TBoldDeleteInstances GetDeletedInstances(int index)
		{
			return (fDeletedInstances[index] as TBoldDeleteInstances);
		}
		// ARRAY ACCESS METHODS END

		private System.Collections.ArrayList fAddedTables = new System.Collections.ArrayList();
		private System.Collections.ArrayList fAddedColumns = new System.Collections.ArrayList();
		private System.Collections.ArrayList fCopiedInstances = new System.Collections.ArrayList();
		private System.Collections.ArrayList fDeletedInstances = new System.Collections.ArrayList();
		private System.Collections.ArrayList fDroppedColumns = new System.Collections.ArrayList();
		private System.Collections.ArrayList fDroppedTables = new System.Collections.ArrayList();
		private System.Collections.ArrayList fMovedData = new System.Collections.ArrayList();
		/// <summary>
		/// Keyed by "Table.Index", so each index is queued at most once; Hashtable gives no defined
		/// order when the drops are executed.
		/// </summary>
		private System.Collections.Hashtable fDroppedIndices = new System.Collections.Hashtable();
		/// <summary>
		/// Non-null only while GenerateScript runs; Comment, ExecuteSQL and the transaction helpers
		/// append to it when set.
		/// </summary>
		private List<String> fScript = null;
		/// <summary>
		/// Non-null only while UpdateDatabase runs; when null, ExecuteSQL sends nothing to a
		/// database.
		/// </summary>
		private IDatabase fDataBase = null;
		/// <summary>
		/// Executed after content adjustment and before any schema reduction.
		/// </summary>
		private readonly List<String> fSQLStatements = new List<String>();
		/// <summary>
		/// Cleared at the start of each Execute and holds only SQL that ran successfully against
		/// the database, not script-only output.
		/// </summary>
		private readonly List<String> fInternalLog = new List<string>();

		/// <summary>
		/// Consumed at the end of ReduceSchema, after all drops.
		/// </summary>
		readonly List<TableDefinition> _RecreateTables = new List<TableDefinition>();

		public SqlDatabaseConfig SQLDataBaseConfig
		{
			get { return fSQLDataBaseConfig; }
		}


		public List<String> InternalLog
		{
			get { return fInternalLog; }
		}

		/// <summary>
		/// Internal so operation objects can read it; set by UpdateDatabase or GenerateScript and
		/// left in place afterwards.
		/// </summary>
		internal SqlDatabaseConfig fSQLDataBaseConfig = null;

		public TBoldDataBaseEvolutorScript()
		{
		}

		public void DeleteInstances(ClassDefinition ClassDef, AliasDefinition Alias)
		{
			fDeletedInstances.Add(new TBoldDeleteInstances(this, ClassDef, Alias));
		}

		/// <summary>
		/// Ignores a column whose ColumnDefinition compares == to one already queued.
		/// </summary>
		public void AddColumn(ColumnDefinition ColumnDesc)
		{
			for (int i = 0; i < fAddedColumns.Count; i++)
			{
				if (GetAddedColumns(i).ColumnDesc == ColumnDesc)
				{
					return;
				}
			}
			fAddedColumns.Add(new TBoldAddColumn(this, ColumnDesc));
		}

		/// <summary>
		/// Ignores a duplicate table/column pair, compared case-insensitively, so "T.C" and "t.c"
		/// are queued once.
		/// </summary>
		public void DropColumn(string TableName, string ColumnName)
		{
			for (int i = 0; i < fDroppedColumns.Count; i++)
			{
				if (EcoSupport.CaseIndependentEqual(GetDroppedColumns(i).TableName, TableName) &&
					EcoSupport.CaseIndependentEqual(GetDroppedColumns(i).ColumnName, ColumnName))
				{
					return;
				}
			}

            fDroppedColumns.Add(new TBoldDropColumn(this, TableName, ColumnName));
		}

	    /// <summary>
	    /// No duplicate check; queued tables are only recreated if ReduceSchema runs, which needs
	    /// at least one index, column or table drop queued.
	    /// </summary>
	    public void PossiblyRecreateTable(TableDefinition td)
	    {
            _RecreateTables.Add(td);
	    }

	    /// <summary>
	    /// Does nothing when the config has no DropColumnsByRecreateTableTemplate; for table T with
	    /// columns A and B, &lt;KeepColumns&gt; becomes "A, B" and &lt;KeepColumnsForCreate&gt;
	    /// becomes the SQL definitions of A and B joined by ", ".
	    /// </summary>
	    private void RecreateTable(TableDefinition tableDefinition)
	    {
            if(!string.IsNullOrEmpty(fSQLDataBaseConfig.DropColumnsByRecreateTableTemplate))
            {
                string s = fSQLDataBaseConfig.DropColumnsByRecreateTableTemplate.Replace("<TableName>", tableDefinition.SqlName);

                string c = "";
                string alltrue = "";
                // Suppresses the ", " separator before the first column only.
                bool first = true;
                foreach (ColumnDefinition cd in tableDefinition.Columns)
                {
                    if (!first)
                    {
                        c += ", ";
                        alltrue += ", ";
                    }
                    c += DbMetaSupport.SqlForColumn(cd, fSQLDataBaseConfig);
                    alltrue += cd.SqlName;
                    first = false;
                }
                s = s.Replace("<KeepColumns>", alltrue);
                s = s.Replace("<KeepColumnsForCreate>", c);
                Comment("Recreate table {0}" , tableDefinition.SqlName);
                ExecuteSQL(s);
            }
	    }

		/// <summary>
		/// Unlike DropColumn, repeated names are queued again.
		/// </summary>
		public void DropTable(string TableName)
		{
			fDroppedTables.Add(new TBoldDropTable(this, TableName));
		}

		public void AddTable(TableDefinition TableDescr)
		{
			fAddedTables.Add(new TBoldAddTable(this, TableDescr));
		}

        /// <summary>
        /// Copy instances from one table to another
        /// </summary>
        /// <param name="ExpressionName"></param>
        /// <param name="SourceAlias"></param>
        /// <param name="TargetAlias"></param>
        /// <param name="TargetClassDef"></param>
        public void CopyInstances(string ExpressionName, AliasDefinition SourceAlias, AliasDefinition TargetAlias, ClassDefinition TargetClassDef)
	    {
	        fCopiedInstances.Add(new TBoldCopyInstances(this, ExpressionName, SourceAlias, TargetAlias, TargetClassDef));
	    }

		/// <summary>
		/// Throws before running anything if the connection is closed; fDataBase is cleared even
		/// when Execute fails, while the config stays set.
		/// </summary>
		public void UpdateDatabase(IDatabase DataBase, SqlDatabaseConfig SQLDataBaseConfig)
		{
			fDataBase = DataBase;
			fSQLDataBaseConfig = SQLDataBaseConfig;

		    if (!DataBase.Connected)
			{
				throw new ArgumentException(InterfacesStringRes.sConnectionNotOpen);
			}
			else
			{
				try
				{
					Execute();
				}
				finally
				{
					fDataBase = null;
				}
			}
		}
        /// <summary>
        /// Will communicate the sql needed for an Evolution
        /// The Script list will retain all the scriptstatements
        /// </summary>
        /// <param name="Script"></param>
        /// <param name="SQLDataBaseConfig"></param>
        public void GenerateScript(List<string> Script, SqlDatabaseConfig SQLDataBaseConfig)
        {
            fScript = Script;
            fSQLDataBaseConfig = SQLDataBaseConfig;
            try
            {
                Execute();
            }
            finally
            {
                // Detaches the caller's list so later Comment or ExecuteSQL calls no longer write
                // into it.
                fScript = null;
            }
        }

        /// <summary>
        /// Skips a move whose source and target Table.Column names match ignoring case, e.g. "T.C"
        /// to "t.c", since there is nothing to move.
        /// </summary>
        public void MoveData(AliasDefinition SourceAlias, AliasDefinition TargetAlias, string SourceColumn, string TargetColumn, ClassDefinition TargetClassDef)
        {
            if (!(EcoSupport.CaseIndependentEqual(TargetAlias.Table.Name + "." + TargetColumn, (SourceAlias.Table.Name + "." + SourceColumn))))
            {
                fMovedData.Add(new TBoldMoveData(this, SourceAlias, TargetAlias, SourceColumn, TargetColumn, TargetClassDef));
            }
        }

        /// <summary>
        /// Phase order matters: data moves need the added tables and columns, and dropping columns
        /// or tables must wait until their data has been copied or moved.
        /// </summary>
        protected void Execute()
		{
            fInternalLog.Clear();
            
            ExtendSchema();

            AdjustContents();
            
            ExecuteSQLStatements();
            
            ReduceSchema();
		}

        /// <summary>
        /// Adds a comment to the script and to the log
        /// </summary>
        /// <param name="msg"></param>
        public void Comment(String msg, params object[] Args)
        {
            // msg goes through string.Format, so literal braces in it must be doubled; the log
            // always receives the text, the script only when generating.
            if (fScript != null)
            {
                fScript.Add(fSQLDataBaseConfig.SqlScriptCommentStart + string.Format(msg, Args) +
                            fSQLDataBaseConfig.SqlScriptCommentStop);
            }

            SqlMetaLog(string.Format(msg, Args));
        }

        /// <summary>
        /// Script and database targets are checked independently; the internal log entry is added
        /// only after ExecSql returns without throwing.
        /// </summary>
        public void ExecuteSQL(string SQL)
        {
            if (fScript != null)
            {
                AddCommandToScript(SQL);
            }

            if (fDataBase != null)
            {
                IExecQuery lExecQuery = fDataBase.GetExecQuery();
                try
                {
                    lExecQuery.AssignSqlText(SQL);
                    lExecQuery.ExecSql();
                    fInternalLog.Add(SQL);
                }
                finally
                {
                    fDataBase.ReleaseExecQuery(lExecQuery);
                }
            }
        }

        /// <summary>
        /// Works in three passes over fMovedData, which must be fully queued first. Pass one adds
        /// start- and stop-time column moves for the first cross-table move of each source alias.
        /// Pass two hangs moves onto a copy with the same target class and alias. Pass three merges
        /// moves sharing target class, source alias and target alias into one chain.
        /// </summary>
        public void OptimizeScript()
        {
            int lIndex = 0;
            var d = new Dictionary<AliasDefinition, TBoldMoveData>();
            while (lIndex < fMovedData.Count)
            {
                TBoldMoveData lMovedData = (GetMovedData(lIndex));
                if (lMovedData.SourceAlias.Table != lMovedData.TargetAlias.Table)
                {
                    // Only the first move per source alias is kept, so time columns are added once
                    // per source alias.
                    if (!d.ContainsKey(lMovedData.SourceAlias)) d.Add(lMovedData.SourceAlias, lMovedData);
                }
                lIndex++;
            }

            foreach (TBoldMoveData lMovedData in d.Values)
            {
                if (lMovedData.TargetAlias.StartTimeColumn != null)
                {
                    string lColumnName = lMovedData.TargetAlias.StartTimeColumn.Column.Name;
                    // Appending here is allowed because the loop walks the dictionary, not
                    // fMovedData.
                    MoveData(lMovedData.SourceAlias, lMovedData.TargetAlias, lColumnName, lColumnName, lMovedData.TargetClassDef);
                }
                if (lMovedData.TargetAlias.StopTimeColumn != null)
                {
                    string lColumnName = lMovedData.TargetAlias.StopTimeColumn.Column.Name;
                    MoveData(lMovedData.SourceAlias, lMovedData.TargetAlias, lColumnName, lColumnName, lMovedData.TargetClassDef);
                }
            }
			  // Move MoveData that accesses the same target information to be executed before target object destruction
			  lIndex = 0;
			  while (lIndex < fCopiedInstances.Count) {
				  // Walks backwards so RemoveAt does not shift entries that are still to be
				  // checked.
				  for (int lIndex2 = fMovedData.Count - 1; lIndex2 >= 0; lIndex2--) {
					  if ((GetMovedData(lIndex2).TargetClassDef == GetCopiedInstances(lIndex).TargetClassDef) &&   // Target classes are the same
						  (GetMovedData(lIndex2).TargetAlias == GetCopiedInstances(lIndex).TargetAlias)) {  // Target aliases are the same
						  // A move still listed in fMovedData has not been linked into a chain
						  // yet.
						  Debug.Assert(GetMovedData(lIndex2).AlsoMoveData == null);
						  // Pushes the move onto the front of the copy's MoveData chain; it then
						  // runs with the copy instead of in the move loop.
						  GetMovedData(lIndex2).AlsoMoveData = GetCopiedInstances(lIndex).MoveData;
						  GetCopiedInstances(lIndex).MoveData = GetMovedData(lIndex2);
						  fMovedData.RemoveAt(lIndex2);
					  }
				  }
				  lIndex++;
			  }
			// Try to combine same moves
			  lIndex = 0;
			  while (lIndex < fMovedData.Count) {
				  // Backwards down to lIndex+1, so matches later than lIndex are merged into it
				  // and removals leave lower indices intact.
				  for (int lIndex2 = fMovedData.Count - 1; lIndex2 > lIndex; lIndex2--) {
					  if ((GetMovedData(lIndex2).TargetClassDef == GetMovedData(lIndex).TargetClassDef) &&   // Target classes are the same
						  (GetMovedData(lIndex2).SourceAlias == GetMovedData(lIndex).SourceAlias) &&  // Source aliases are the same
						  (GetMovedData(lIndex2).TargetAlias == GetMovedData(lIndex).TargetAlias))  // Target aliases are the same
					  {
						  // Inserts the later move right after lIndex in its chain: with matches
						  // M0 and M3, M3.AlsoMoveData takes M0's old chain, M0.AlsoMoveData
						  // becomes M3, and M3 leaves the list.
						  GetMovedData(lIndex2).AlsoMoveData = GetMovedData(lIndex).AlsoMoveData;
						  GetMovedData(lIndex).AlsoMoveData = GetMovedData(lIndex2);
						  fMovedData.RemoveAt(lIndex2);
					  }
				  }
				  lIndex++;
			  }
		}

		public void DropIndex(string IndexName, string TableName)
		{
			string s = String.Format("{0}.{1}", TableName, IndexName);
			if (fDroppedIndices[s] == null) {
				fDroppedIndices[s] = new TBoldDropIndex(this, IndexName, TableName);
			}
		}
        /// <summary>
        /// Raw statements run as-is in their own phase; they get no deduplication.
        /// </summary>
        public void AddSQLStatement(string sql)
        {
            fSQLStatements.Add(sql);
        }

		#region Private Methods

        /// <summary>
        /// Runs copies, then moves, then deletes, so instances are copied before their data moves
        /// and deletions come last. Everything sits in one transaction that this method commits or
        /// rolls back only if it opened it.
        /// </summary>
        private void AdjustContents()
        {
            if (fCopiedInstances.Count + fMovedData.Count + fDeletedInstances.Count == 0)
            {
            }
            else
            {
                bool ownTransaction = StartTransaction();
                try
                {
                    for (int lIndex = 0; lIndex < fCopiedInstances.Count; lIndex++)
                    {
                        GetCopiedInstances(lIndex).Execute();
                    }
                    int i=0;
                    while (i < fMovedData.Count)
                    {
                        try
                        {
                            GetMovedData(i).Execute();
                        }
                        catch (Exception e)
                        {
                            if (UnSupervisedTryToRepairOnScript)
                                Comment("Failed move data - but will continue {0}", e.Message);
                            else
                                throw;
                        }
                        i++;
                    }
                    for (int lIndex = 0; lIndex < fDeletedInstances.Count; lIndex++)
                    {
                        GetDeletedInstances(lIndex).Execute();
                    }
                    if (ownTransaction) CommitTransaction();

                }
                catch (Exception)
                {
                    if (ownTransaction) RollBackTransaction();
                    throw;
                }
            }
        }

	    /// <summary>
	    /// Tables are created before columns are added; a transaction is used only when the config
	    /// allows metadata changes inside one.
	    /// </summary>
	    private void ExtendSchema()
	    {
	        if (fAddedTables.Count + fAddedColumns.Count == 0)
	        {
	        }
	        else
	        {
	            bool ownTransaction = false;
                if (fSQLDataBaseConfig.AllowMetadataChangesInTransaction)
                    ownTransaction = StartTransaction();
	            try
	            {
	                for (int lIndex = 0; lIndex < fAddedTables.Count; lIndex++)
	                {
	                    GetAddedTables(lIndex).Execute();
	                }
	                for (int lIndex = 0; lIndex < fAddedColumns.Count; lIndex++)
	                {
	                    GetAddedColumns(lIndex).Execute();
	                }
	                if (ownTransaction) CommitTransaction();
	            }
	            catch (Exception)
	            {
	                if (ownTransaction) RollBackTransaction();
	                throw;
	            }
	        }
	    }

	    /// <summary>
	    /// Drops run as indices, then columns, then tables, and recreations follow last, all under
	    /// the config's metadata-transaction rule.
	    /// </summary>
	    private void ReduceSchema()
	    {
	        if (fDroppedIndices.Count + fDroppedColumns.Count + fDroppedTables.Count == 0)
	        {
	        }
	        else
	        {
	            bool ownTransaction = false;
                if (fSQLDataBaseConfig.AllowMetadataChangesInTransaction)
                    ownTransaction = StartTransaction();
	            try
	            {
	                foreach (var pair in fDroppedIndices.Values)
	                    ((TBoldDropIndex) pair).Execute();
	                for (int lIndex = 0; lIndex < fDroppedColumns.Count; lIndex++)
	                    GetDroppedColumns(lIndex).Execute();
	                for (int lIndex = 0; lIndex < fDroppedTables.Count; lIndex++)
	                    GetDroppedTables(lIndex).Execute();
                    for (int lIndex = 0; lIndex < _RecreateTables.Count; lIndex++)
                        RecreateTable(_RecreateTables[lIndex]);
	                if (ownTransaction) CommitTransaction();
	            }
	            catch
	            {
	                if (ownTransaction) RollBackTransaction();
	                throw;
	            }
	        }

	    }

	    /// <summary>
	    /// Always tries to wrap the raw statements in a transaction, regardless of the metadata
	    /// setting.
	    /// </summary>
	    private void ExecuteSQLStatements()
	    {
	        if (fSQLStatements.Count == 0)
	        {
	        }
	        else
	        {
	            bool ownTransaction = StartTransaction();
	            try
	            {
	                for (int lIndex = 0; lIndex < fSQLStatements.Count; lIndex++)
	                {
	                    ExecuteSQL(fSQLStatements[lIndex]);
	                }
	                if (ownTransaction) CommitTransaction();
	            }
	            catch (Exception)
	            {
	                if (ownTransaction) RollBackTransaction();
	                throw;
	            }
	        }

	    }

        /// <summary>
        /// Each command gets the config's terminator; a separator line follows unless the separator
        /// is the empty string.
        /// </summary>
        private void AddCommandToScript(String s)
		{
            fScript.Add(s + fSQLDataBaseConfig.SqlScriptTerminator);
            if (fSQLDataBaseConfig.SqlScriptSeparator != "")
            {
                fScript.Add(fSQLDataBaseConfig.SqlScriptSeparator);
            }
        }


		/// <summary>
		/// The return value tells the caller whether it owns the transaction. It is false if the
		/// database is already in one, so nested phases never commit an outer transaction. In
		/// script mode it always writes a start command and returns true.
		/// </summary>
		private bool StartTransaction()
		{
			if (fDataBase != null)
			{
                if(fDataBase.InTransaction)
                    return false;
				fDataBase.StartTransaction();
				return true;
			}
			else if (fScript != null)
			{
			    AddCommandToScript(fSQLDataBaseConfig.SqlScriptStartTransaction);
			    return true;
			}
		    return false;
		}

		/// <summary>
		/// Commits only if the database is really in a transaction; when generating, it writes the
		/// commit command to the script.
		/// </summary>
		private void CommitTransaction()
		{
			if ((fDataBase != null) && (fDataBase.InTransaction))
			{
				SqlMetaLog("Committing changes to database");
				fDataBase.Commit();
			}
			if (fScript != null)
			{
			    AddCommandToScript(fSQLDataBaseConfig.SqlScriptCommitTransaction);
			}
		}

		/// <summary>
		/// Same checks as CommitTransaction, but rolls back or writes the rollback command instead.
		/// </summary>
		private void RollBackTransaction()
		{
			if ((fDataBase != null) && (fDataBase.InTransaction))
			{
				SqlMetaLog("Rolling back database changes");
				fDataBase.RollBack();
			}
			if (fScript != null)
			{
			    AddCommandToScript(fSQLDataBaseConfig.SqlScriptRollBackTransaction);
			}
		}
		#endregion //Private Methods
	}
}
