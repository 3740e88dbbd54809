/*
 * Compares an old and a new object-relational mapping and plans the changes that evolve a
 * connected database from one to the other. CalculateScript first fills table-name and
 * "Table.Column" sets for both mappings. It then appends operations to the main script in a fixed
 * order: new tables, new columns, instance copies, data moves, instance deletes, column drops,
 * table drops, and finally optimization. Classes and members are matched across the mappings by
 * the same name first and then by former names. GenerateWarnings and GenerateErrors report
 * problems, GenerateDbScript renders the scripts as SQL text, and ExecuteScript applies them and
 * then saves the new mapping info.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Eco.UmlRt;
using Eco.Persistence.Impl;
using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Evolutor;
using Eco.Persistence.Configuration;
using System.Collections;
using System.Globalization;

using Eco.Support;
using Eco.Interfaces;
using System.Linq;
using Eco.Persistence;
using Eco.Internal.DefaultImpl;


namespace Eco.Persistence.Evolutor
{
	public class TBoldDataBaseEvolutor : IDBEvolutor
	{
   /// <summary>
   /// Run before fScript by ExecuteScript, and emitted before it by GenerateDbScript.
   /// </summary>
   private TBoldDataBaseEvolutorScript fPreScript = new TBoldDataBaseEvolutorScript();

    /// <summary>
    /// Receives the operations planned by CalculateScript.
    /// </summary>
    private TBoldDataBaseEvolutorScript fScript = new TBoldDataBaseEvolutorScript();

    private Eco.Persistence.Configuration.SqlDatabaseConfig fSqlConfig;

    /// <summary>
    /// Used as a set: each table name of the old mapping is stored as both key and value by
    /// InitializeTableData. Lookups use the Hashtable's default, case-sensitive string keys.
    /// </summary>
    private Hashtable fOldTables = new Hashtable();

    /// <summary>
    /// Set of "Table.Column" keys of the new mapping, including the order columns of single links,
    /// e.g. "Person.Name".
    /// </summary>
    private Hashtable fNewColumns = new Hashtable();

    /// <summary>
    /// Same "Table.Column" set, built from the old mapping.
    /// </summary>
    private Hashtable fOldColumns = new Hashtable();

    private Eco.Persistence.ORMapping.IORMappingProvider fOldMappingProvider;

    private Eco.Persistence.ORMapping.IORMappingProvider fNewMappingProvider;

    /// <summary>
    /// The persistence mapper instance that we use to update the database with.
    /// </summary>
    private SystemPersistenceMapper fPersistenceMapper;

    /// <summary>
    /// Set of table names used by the new mapping.
    /// </summary>
    private Hashtable fNewTables = new Hashtable();

    /// <summary>
    /// Filled by AddNewColumns during CalculateScript and by CheckNewAttributes during
    /// GenerateWarnings, so GenerateErrors only returns what those calls have found.
    /// </summary>
    private List<string> fErrors = new List<string>();

    private IDatabase fDatabase;

    private ORMappingDefinition fOldMapping;

    private ORMappingDefinition fNewMapping;

    private UmlRt.IEcoTypeSystem fNewTypeSystem;

    private List<string> fExistingInstances = new List<string>();

    /// <summary>
    /// Supplies former class and member names, so renamed items can still be matched between the
    /// two mappings.
    /// </summary>
    private FormerNamesHandler fFormerNames;

    /// <summary>
    /// Copied into both scripts at the start of CalculateScript, so it must be set before that call
    /// to take effect.
    /// </summary>
    public bool UnSupervisedTryToRepair
    {
      get;
      set;
    }

    private Eco.Persistence.ORMapping.ORMappingDefinition OldMapping
    {
      get
      {
        return fOldMapping;
      }
    }

    private Eco.Persistence.ORMapping.ORMappingDefinition NewMapping
    {
      get
      {
        return fNewMapping;
      }
    }

    private IList<string> Errors
    {
      get
      {
        return fErrors;
      }
    }

    private Hashtable OldTables
    {
      get
      {
        return fOldTables;
      }
    }

    private Hashtable NewTables
    {
      get
      {
        return fNewTables;
      }
    }

    private Hashtable NewColumns
    {
      get
      {
        return fNewColumns;
      }
    }

    private Hashtable OldColumns
    {
      get
      {
        return fOldColumns;
      }
    }

    private SqlDatabaseConfig SqlConfig
    {
      get
      {
        return fSqlConfig;
      }
    }

    private TBoldDataBaseEvolutorScript Script
    {
      get
      {
        return fScript;
      }
    }

    private TBoldDataBaseEvolutorScript PreScript
    {
      get
      {
        return fPreScript;
      }
    }

    /// <summary>
    /// Throws ArgumentException unless the database is already connected. Each provider's Mapping
    /// property is read once here, and the results are kept as the old and new mappings for every
    /// later step.
    /// </summary>
    public TBoldDataBaseEvolutor(IDatabase database, Eco.Persistence.Configuration.SqlDatabaseConfig SqlConfig, Eco.Persistence.Impl.SystemPersistenceMapper PersistenceMapper, Eco.Persistence.ORMapping.IORMappingProvider OldMappingProvider, Eco.Persistence.ORMapping.IORMappingProvider NewMappingProvider, FormerNamesHandler FormerNames, UmlRt.IEcoTypeSystem typeSystem)
    {
      if(!database.Connected) throw new ArgumentException(InterfacesStringRes.sConnectionNotOpen);
      fDatabase = database;
      fSqlConfig = SqlConfig;
      fPersistenceMapper = PersistenceMapper;
      fOldMapping = OldMappingProvider.Mapping;
      fNewMapping = NewMappingProvider.Mapping;
      fOldMappingProvider = OldMappingProvider;
      fNewMappingProvider = NewMappingProvider;
      fNewTypeSystem = typeSystem;
      fFormerNames = FormerNames;
    }

    /// <summary>
    /// For each new "Table.Column" key that the old set lacks, the column is added only when its
    /// table already existed. Columns of brand-new tables are left to AddNewTables, which creates
    /// the whole table.
    /// </summary>
    private void AddNewColumns()
    {
      foreach(string s in NewColumns.Keys)
      {
        string[] splitby = new string[] {"."};
        string sa = s;
        string[] sarr = sa.Split(splitby, StringSplitOptions.None);
        // The column name is the last dot-separated part, e.g. "dbo.Person.Name" gives "Name".
        string ColumnName = sarr[sarr.Length-1];
        // The table name is what is left after removing ".Column". For "dbo.Person.Name" that
        // gives "dbo.Person". Only the trailing ".Column" is removed.
        string TableName = s.Substring(0, s.Length - ColumnName.Length - 1);
        if((!OldColumns.ContainsKey(s))&& OldTables.ContainsKey(TableName))
        {
          // The definition comes from the new mapping's default database. A column it cannot find
          // is skipped without an error.
          TableDefinition def = NewMapping.DefaultDatabase.Tables[TableName];
          ColumnDefinition c = def.Columns[ColumnName];
          if(c != null)
          {
            // A NOT NULL column with an empty DefaultValue is recorded in Errors, but AddColumn is
            // still queued below.
            if(!c.AllowNull && c.DefaultValue=="") Errors.Add(string.Format("Column {0}.{1} specifies \"NOT NULL\" but attribute has no default DB value",TableName,ColumnName));
            Script.AddColumn(c);
          }
        }
      }
    }

    /// <summary>
    /// For each new class that has an old counterpart, every alias on a table the old class did not
    /// use is filled by copying instances from the old class's main alias. Classes without a
    /// counterpart or without an old main alias get no copy.
    /// </summary>
    private void AddNewInstances()
    {
      foreach(ClassDefinition c in NewMapping.Classes)
      {
        ClassDefinition c2 = TranslateClassName(c, NewMapping, OldMapping);
      
        if(c2 != null)
        {
          foreach(AliasDefinition a in c.AllAliases)
          {
            if (!HasStorageMapping(c2, a))
            { 
              if (c2.MainAlias!=null)
                Script.CopyInstances(c.Name, c2.MainAlias, a, c);
            }
          }
        }
      }
    }

    /// <summary>
    /// Queues creation of each table that only the new mapping uses. When the log table already
    /// exists in the database, it also queues an insert of the new table's SQL name into that log.
    /// </summary>
    private void AddNewTables()
    {
      foreach(string s in NewTables.Keys)
      {
        if(!OldTables.ContainsKey(s))
        {
          TableDefinition def = NewMapping.DefaultDatabase.Tables[s];
          
          Script.AddTable(def);
          //Store a log of the tables
          string tableTableName = Eco.Persistence.Configuration.Common.ExpandName("<Prefix>_TABLES", "", SqlConfig.MaxDbIdentifierLength,SqlConfig,"", true);
          // Existence is checked against the live database while planning, not when the script is
          // executed.
          if (fDatabase.TableExists(tableTableName))
          {
            // Single quotes are doubled so the literal stays valid, e.g. a name A'B is written as
            // 'A''B'.
            Script.AddSQLStatement(string.Format("INSERT INTO {0} ({1}) VALUES ('{2}')", tableTableName, "TABLENAME", def.SqlName.Replace("'", "''")));
          }
        }
      }
    }

    /// <summary>
    /// For each old class alias whose table still exists in the new mapping, queues deleting that
    /// class's rows when the class has no new counterpart or its counterpart no longer stores data
    /// in that table. Tables that disappear entirely are left to DropOldTables.
    /// </summary>
    private void DeleteOldInstances()
    {
      foreach(ClassDefinition c in OldMapping.Classes)
      {
        // May be null when the class was removed; the check below then deletes its instances from
        // every surviving table.
        ClassDefinition c2 = TranslateClassName(c, OldMapping, NewMapping);
      
        foreach(AliasDefinition a in c.AllAliases)
        {
          if(NewTables.ContainsKey(a.Table.Name))
          {
            if((c2 == null)||(!HasStorageMapping(c2, a)))
            {
              Script.DeleteInstances(c, a);
            }
          }
        }
      }
    }

    /// <summary>
    /// For each old column missing from the new set whose table survives, queues drops of the
    /// indexes on that column, then the column itself. Every affected table is then passed once to
    /// PossiblyRecreateTable.
    /// </summary>
    private void DropOldColumns()
    {
      // Keyed by table name, so a table losing several columns is queued for recreation only once.
      Dictionary<string, TableDefinition> RecreateTableList = new Dictionary<string, TableDefinition>();
      bool first = true;
      foreach(string s in OldColumns.Keys)
      {
        string[] splitby = new string[] {"."};
        string sa = s;
        string[] sarr = sa.Split(splitby, StringSplitOptions.None);
        // With more than two parts, the third-from-last part is prefixed: "dbo.Person.Name" gives
        // "dbo.Person", while "Person.Name" gives "Person".
        string TableName = sarr[sarr.Length-2];
        if (sarr.Length>2) TableName = sarr[sarr.Length-3] + "." + TableName;
        string ColumnName = sarr[sarr.Length-1];
        if(!NewColumns.ContainsKey(s)&& (NewTables.ContainsKey(TableName)))
        {
          System.Data.DataTable indexes = null;
          string prevTableName = null;
          if (first || TableName != prevTableName)
          {
            prevTableName = TableName;
            // Index definitions are read from the live database. Rows whose ColumnName matches
            // ignoring case have their IndexName drop queued ahead of the column drop.
            indexes = fDatabase.GetIndexDefsForTable(TableName);
          }
          if (indexes != null)
            for (int i = 0; i < indexes.Rows.Count; i++)
            {
              if (indexes.Rows[i]["ColumnName"].ToString().CaseIndependentEqual(ColumnName))
                Script.DropIndex(indexes.Rows[i]["IndexName"].ToString(), TableName);
            }
          Script.DropColumn(TableName, ColumnName);
          //since drop column is not supported on all DBMS (such as sqlite), recreate the entire table
          if (RecreateTableList.ContainsKey(TableName) == false) RecreateTableList.Add(TableName, fNewMapping.DefaultDatabase.GetTable(TableName));
        }
        first = false;
      }

      // Runs after the loop, so each table is handed over after all of its column drops are
      // queued.
      foreach (TableDefinition def in RecreateTableList.Values) Script.PossiblyRecreateTable(def);        
    }


    /// <summary>
    /// Queues a drop for each table that only the old mapping uses. When the log table exists, it
    /// also queues removal of that table's row from the log.
    /// </summary>
    private void DropOldTables()
    {
      foreach(string s in OldTables.Keys)
      {
        if(!NewTables.ContainsKey(s))
        {
          Script.DropTable(s);
          string tableTableName = Eco.Persistence.Configuration.Common.ExpandName("<Prefix>_TABLES", "", SqlConfig.MaxDbIdentifierLength,SqlConfig, "", true);
          if (fDatabase.TableExists(tableTableName))
          {
            string compare;
            // UpperCaseFunctionName may be a pattern containing {0}, which is used as is, or a
            // bare function name that is wrapped around the column. "UPPER" and "UPPER({0})" both
            // yield "UPPER(TABLENAME)".
            if (SqlConfig.UpperCaseFunctionName.Contains("{0}"))
              compare = string.Format(SqlConfig.UpperCaseFunctionName, "TABLENAME");
            else
              compare = string.Format("{0}({1})", SqlConfig.UpperCaseFunctionName, "TABLENAME");
            // Both sides are upper-cased, the name here in invariant culture, so the row matches
            // however its case was stored.
            Script.AddSQLStatement(string.Format("DELETE FROM {0} WHERE {1}='{2}'", tableTableName, compare, s.ToUpper(CultureInfo.InvariantCulture).Replace("'", "''")));
          }
        }
      }
    }

    #region TBoldAction Methods
    
    /// <summary>
    /// Plans the evolution without changing the schema, but it still queries the connection for
    /// table existence and indexes, so it requires an open connection. Additions, copies and moves
    /// are queued before deletes and drops, so data is taken out of old columns and tables before
    /// they are removed.
    /// </summary>
    public void CalculateScript()
    {
      if(!fDatabase.Connected) throw new ArgumentException(InterfacesStringRes.sConnectionNotOpen);
      
      fPreScript.UnSupervisedTryToRepairOnScript = UnSupervisedTryToRepair;
      Script.UnSupervisedTryToRepairOnScript = UnSupervisedTryToRepair;

      WeltaRia.Units.WeltaRia.SqlMetaLog("Initializing Script");
      // Both sets must be filled before any step below, since each step compares the new and old
      // sets.
      InitializeTableData(fNewTables, fNewColumns, fNewMapping);
      InitializeTableData(fOldTables, fOldColumns, fOldMapping);

      WeltaRia.Units.WeltaRia.SqlMetaLog("Detecting type clashes...");
      DetectTypeClashes();

      WeltaRia.Units.WeltaRia.SqlMetaLog("Analyzing new tables...");
      AddNewTables();

      WeltaRia.Units.WeltaRia.SqlMetaLog("Analyzing new columns...");
      AddNewColumns();

      WeltaRia.Units.WeltaRia.SqlMetaLog("Analyzing new instances...");
      AddNewInstances();

      WeltaRia.Units.WeltaRia.SqlMetaLog("Analyzing data movement...");
      MoveData();

      WeltaRia.Units.WeltaRia.SqlMetaLog("Analyzing old instances...");
      DeleteOldInstances();

      WeltaRia.Units.WeltaRia.SqlMetaLog("Analyzing old columns...");
      DropOldColumns();

      WeltaRia.Units.WeltaRia.SqlMetaLog("Analyzing old tables...");
      DropOldTables();

      WeltaRia.Units.WeltaRia.SqlMetaLog("Optimizing script...");
      // Runs on the main script only, after every step has queued its operations.
      Script.OptimizeScript();
    }

    /// <summary>
    /// Returns true when any alias in ClassDef.AllAliases uses a table whose name equals Alias's
    /// table name, ignoring case.
    /// </summary>
    private bool HasStorageMapping(ClassDefinition ClassDef, AliasDefinition Alias)
    {
      IEnumerator AliasEnum = ClassDef.AllAliases.GetEnumerator();
      while(AliasEnum.MoveNext())
      {
        if(((AliasDefinition)(AliasEnum.Current)).Table.Name.CaseIndependentEqual(Alias.Table.Name))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Hashtable.Add throws on a duplicate key, so the check lets many classes and features report
    /// the same table or column.
    /// </summary>
    public void InitializeTableData_AddName(string Name, Hashtable List)
    {
      if(!List.ContainsKey(Name))
      {
        List.Add(Name, Name);
      }
    }

    /// <summary>
    /// Visits every class, but reads only its own Aliases and Features. Each feature column gives a
    /// key such as "Person.Name", built from the feature's alias table and the column name. A
    /// single link with an order column adds that column as well.
    /// </summary>
    private void InitializeTableData(Hashtable TableList, Hashtable ColumnList, ORMappingDefinition MappingInfo)
    {
      foreach(ClassDefinition ClassDef in MappingInfo.Classes)
      {
        foreach(AliasDefinition A in ClassDef.Aliases)
        {
          InitializeTableData_AddName(A.Table.Name, TableList);
        }
        foreach(StructuralFeatureDefinition B in ClassDef.Features)
        {
          for(int i=0; i < B.Columns.Count; ++i)
          {
            InitializeTableData_AddName(B.Alias.Table.Name+"."+B.Columns[i].Name, ColumnList);
          }
          if((B is SingleLinkDefinition)&&(((SingleLinkDefinition)B).OrderColumn!=null))
          {
            InitializeTableData_AddName
              (B.Alias.Table.Name+"."+((SingleLinkDefinition)B).OrderColumn.Column.Name, 
                  ColumnList);
          }
        }
      }
    }

    /// <summary>
    /// Calls Action for each new class that has an old counterpart, and for each of its AllFeatures
    /// that also has an old counterpart. Unmatched classes and members are never passed on.
    /// </summary>
    private void ForEachMemberMappingPair(TBoldMemberMappingPairAction Action, bool IgnoreInstances, IList<string> Param)
    {
      foreach(ClassDefinition NewClassDef in fNewMapping.Classes)
      {
        ClassDefinition OldClassDef = TranslateClassName(NewClassDef, fNewMapping, fOldMapping);
        if(OldClassDef !=  null)
        {
          foreach(StructuralFeatureDefinition NewMemberMapping in NewClassDef.AllFeatures)
          {
            StructuralFeatureDefinition OldMemberMapping = TranslateMemberName(NewClassDef, OldClassDef, NewMemberMapping, fNewMapping, fOldMapping);
            if(OldMemberMapping != null)
            {
              Action(NewClassDef, OldClassDef, NewMemberMapping, OldMemberMapping, Param);
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Looks at features with no old counterpart, which covers every feature of a new class, and
    /// resolves each in the new type system. A new state attribute without DefaultDbValue, or an
    /// attribute with an InitialValue but no DefaultDbValue, is a warning in Info. A new state
    /// attribute that allows null is added to Errors.
    /// </summary>
    private void CheckNewAttributes(IList<string> Info)
    {
      foreach(ClassDefinition nmClassDef in fNewMapping.Classes)
      {
        var OldClassDef = TranslateClassName(nmClassDef, fNewMapping, fOldMapping);

        foreach(StructuralFeatureDefinition nmMemberMapping in nmClassDef.AllFeatures)
        {
          StructuralFeatureDefinition OldMemberMapping = null;
          if (OldClassDef!=null)
            OldMemberMapping = TranslateMemberName(nmClassDef, OldClassDef, nmMemberMapping, fNewMapping, fOldMapping);
          if (OldMemberMapping == null)
          {
            // New class or member
            var TempClass = fNewTypeSystem.AllClasses.GetItemByName(nmClassDef.Name);
            // Features that are not IAttribute give null in the cast below and are not checked.
            var TempSF = TempClass.AllStructuralFeatures.GetItemByName(nmMemberMapping.Name);
            var TempAtt = TempSF as IAttribute;  
            if (TempAtt!=null)
            {
              if (string.IsNullOrEmpty(TempAtt.DefaultDbValue))
              {
                if (TempAtt.IsStateAttribute)
                  Info.Add(String.Format("New state attribute {0}.{1} does not have a DefaultDbValue", TempClass.Name, TempAtt.Name));
                else if (!string.IsNullOrEmpty(TempAtt.InitialValue.Body))
                  Info.Add(String.Format("New attribute {0}.{1} has an InitialValue, but no DefaultDbValue", TempClass.Name, TempAtt.Name));
              }
              if(TempAtt.IsStateAttribute && TempAtt.AllowNull)
                Errors.Add(string.Format("New state attributes can't have \"AllowNULL\" ({0}.{1})", TempClass.Name, TempAtt.Name));
              
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Compares table plus column list ignoring case. "Person.Name" against "PERSON.NAME" moves
    /// nothing, while "Person.Name" against "Customer.Name" moves the data.
    /// </summary>
    private void MoveDataAction(Eco.Persistence.ORMapping.ClassDefinition NewClassDef, Eco.Persistence.ORMapping.ClassDefinition OldClassDef, 
      Eco.Persistence.ORMapping.StructuralFeatureDefinition NewMemberMapping, Eco.Persistence.ORMapping.StructuralFeatureDefinition OldMemberMapping, 
      Object Param)
    {
      if(!(NewMemberMapping.Alias.Table.Name+"."+NewMemberMapping.ColumnsAsString).CaseIndependentEqual(OldMemberMapping.Alias.Table.Name+"."+OldMemberMapping.ColumnsAsString))
      {
        MoveDataBetweenMappings(NewClassDef, OldClassDef, NewMemberMapping, OldMemberMapping);
      }
    }

    private void MoveData()
    {
      ForEachMemberMappingPair(new TBoldMemberMappingPairAction(MoveDataAction), false, null);
    }
    
    /// <summary>
    /// Columns are paired by position up to the shorter count. With 3 new and 2 old columns, only
    /// the first two receive data from here. Order columns are moved only when both members are
    /// single links that have one.
    /// </summary>
    private void MoveDataBetweenMappings(ClassDefinition NewClassDef, ClassDefinition OldClassDef, 
      StructuralFeatureDefinition NewMemberMapping, StructuralFeatureDefinition OldMemberMapping)
    {
      for(int ColIndex=0; ColIndex < Math.Min(NewMemberMapping.Columns.Count, OldMemberMapping.Columns.Count); ++ColIndex)
      {
        Script.MoveData(OldMemberMapping.Alias, NewMemberMapping.Alias, 
          OldMemberMapping.Columns[ColIndex].Name, NewMemberMapping.Columns[ColIndex].Name, NewClassDef);
      }
      if (NewMemberMapping is SingleLinkDefinition && OldMemberMapping is SingleLinkDefinition)
      {
        SingleLinkDefinition NewSLDef = (SingleLinkDefinition)NewMemberMapping;
        SingleLinkDefinition OldSLDef = (SingleLinkDefinition)OldMemberMapping;
        if (NewSLDef.OrderColumn!=null && OldSLDef.OrderColumn!=null)
        {
          Script.MoveData(OldMemberMapping.Alias, NewMemberMapping.Alias,
           OldSLDef.OrderColumn.Column.Name, NewSLDef.OrderColumn.Column.Name, NewClassDef);
        }
      }
    }

    /// <summary>
    /// Translates between the class name proper of a version to a mapping
    /// </summary>
    /// <param name="ClassDef">the class definition of the Source Mapping version</param>
    /// <param name="SourceMapping">the source mapping</param>
    /// <param name="DestMapping">the dest mapping</param>
    /// <returns>Resulting class definition in destination version</returns>
    private ClassDefinition TranslateClassName(ClassDefinition ClassDef, ORMappingDefinition SourceMapping, ORMappingDefinition DestMapping)
    {
      // A match on the same name always wins over any former name.
      ClassDefinition RetVal = DestMapping.Classes[ClassDef.Name];
      if(RetVal == null)
      {
        IList<string> FormerNames = fFormerNames.FormerClassNames(ClassDef.Name);
        if(FormerNames != null)
        {
          for(int i=0; i < FormerNames.Count; ++i)
          {
            // The loop continues after a hit, but this check keeps the first former name that
            // matched.
            if(RetVal == null)
            {
              RetVal = DestMapping.Classes[FormerNames[i]];
            }
          }
        }
      }
      return RetVal;
    }
    
    /// <summary>
    /// Translates between the member name and multiplicity of a class in a source mapping to a destionation mapping
    /// </summary>
    /// <param name="SourceClass">in the source mapping</param>
    /// <param name="DestClass">in the destination mapping</param>
    /// <param name="SourceMember">the member to look for in the destination version</param>
    /// <returns>Resulting member definition in destination version</returns>
    private StructuralFeatureDefinition TranslateMemberName(
      ClassDefinition SourceClass, ClassDefinition DestClass, 
      StructuralFeatureDefinition SourceMember, 
      ORMappingDefinition SourceMapping, ORMappingDefinition DestMapping)
    {
    
      // Searches the destination class's AllFeatures by the same name, then by the former names
      // recorded for the source class and member. Returns null when nothing matches.
      StructuralFeatureDefinition RetVal = DestClass.AllFeatures[SourceMember.Name];
      if(RetVal == null)
      {
        IList<string> FormerNames = fFormerNames.FormerMemberNames(SourceClass.Name, SourceMember.Name);
        if(FormerNames != null)
        {
          for(int i=0; i < FormerNames.Count; ++i)
          {
            if(RetVal == null)
            {
              RetVal = DestClass.AllFeatures[FormerNames[i]];
            }
          }
        }
      }
      return RetVal;
    }
    

    /// <summary>
    /// Runs the pre-script, the main script and the new provider's post-evolve step. These are
    /// wrapped in a transaction only when AllowMetadataChangesInTransaction is set. On any
    /// exception, an open transaction is rolled back and the exception rethrown.
    /// </summary>
    public void ExecuteScript()
    {
      if (SqlConfig.AllowMetadataChangesInTransaction)
        fDatabase.StartTransaction();
      try
      {
        using (new PersistenceTiming("Evolve"))
        {
          // Cleared first, so GenerateExecutedStatements reports only this run.
          fPreScript.InternalLog.Clear();
          fScript.InternalLog.Clear();

          fPreScript.UpdateDatabase(fDatabase, SqlConfig);
          fScript.UpdateDatabase(fDatabase, SqlConfig);
          
          fNewMappingProvider.PostEvolveDb(fDatabase, SqlConfig, NewMapping);

          if (SqlConfig.AllowMetadataChangesInTransaction)
            fDatabase.Commit();
          // Comes after the commit, so saving the mapping info is not part of that transaction.
          fOldMappingProvider.SaveMappingInfo(fDatabase, SqlConfig, NewMapping);
        }        
      }
      catch
      {
        if (SqlConfig.AllowMetadataChangesInTransaction && (fDatabase.InTransaction))
          fDatabase.RollBack();
        throw;
      }
    }

    /// <summary>
    /// Collects the same three parts as ExecuteScript, in the same order, into one list of
    /// statements: pre-script, main script, then the provider's post-evolve statements.
    /// </summary>
    public string[] GenerateDbScript()
    {
      System.Collections.Generic.List<string> SList = new System.Collections.Generic.List<string>();

      fPreScript.GenerateScript(SList, SqlConfig);
      fScript.GenerateScript(SList, SqlConfig);
      fNewMappingProvider.PostEvolveDbScript(fDatabase, SqlConfig, NewMapping, SList);

      string[] RetVal = new String[SList.Count];
      SList.CopyTo(RetVal, 0);
      return RetVal;
    }

    /// <summary>
    /// Serializes the new mapping to a single XML string and returns it as a one-element array.
    /// </summary>
    public string[] GenerateMappingScript()
    {
      Eco.Persistence.ORMapping.ORMappingXmlGenerator Generator = new Eco.Persistence.ORMapping.ORMappingXmlGenerator();
      string RetVal = Generator.GenerateMappingXmlString(NewMapping);
      System.Collections.Generic.List<string> SList = new System.Collections.Generic.List<string>();
      SList.Add(RetVal);
      return SList.ToArray();
    }

    /// <summary>
    /// Only attribute pairs are checked. A different mapper name is reported as data loss, unless
    /// the old mapper name is empty. Otherwise each old column is compared with the new column of
    /// the same name. Changed nullability, length, default, precision, scale or SQL type is
    /// reported as not evolved. Old columns with no same-named new column are not compared.
    /// </summary>
    private void DetectMapperChange(
      ClassDefinition NewClassDef, ClassDefinition OldClassDef, 
      StructuralFeatureDefinition NewMemberMapping, StructuralFeatureDefinition OldMemberMapping,
      IList<string> Param)
    {
      if(NewMemberMapping is AttributeDefinition && OldMemberMapping is AttributeDefinition)
      {
        AttributeDefinition NewAttMapping = (AttributeDefinition)NewMemberMapping;
        AttributeDefinition OldAttMapping = (AttributeDefinition)OldMemberMapping;
        if(NewAttMapping.AttributeMapper != OldAttMapping.AttributeMapper && OldAttMapping.AttributeMapper != "")
        {
          Param.Add(String.Format("Member {0}.{1} changed mapper ({2} -> {3}). Column {6}.{4} ({5}) will be dropped and {8}.{7} ({9}) will be created, data loss!", NewClassDef.Name, NewAttMapping.Name, OldAttMapping.AttributeMapper, NewAttMapping.AttributeMapper, OldAttMapping.ColumnsAsString, OldAttMapping.ColumnTypesAsString, OldAttMapping.Alias.Table.Name, NewAttMapping.ColumnsAsString, NewAttMapping.Alias.Table.Name, NewAttMapping.ColumnTypesAsString));
        }
        else
        {
          foreach(ColumnDefinition OldCol in OldAttMapping.Columns)
          {
            ColumnDefinition NewCol = NewAttMapping.Columns[OldCol.Name];
            if(NewCol != null)
            {
              if(NewCol.AllowNull != OldCol.AllowNull)
              {
                Param.Add(String.Format(CultureInfo.InvariantCulture, "Member {0}.{1} changed nullability ({2}->{3}). This change will not be evolved.", NewClassDef.Name, NewAttMapping.Name, OldCol.AllowNull.ToString(), NewCol.AllowNull.ToString()));
              }
              if(NewCol.Length != OldCol.Length)
              {
                Param.Add(String.Format(CultureInfo.InvariantCulture, "Member {0}.{1} changed length ({2}->{3}). This change will not be evolved.", NewClassDef.Name, NewAttMapping.Name, OldCol.Length.ToString(), NewCol.Length.ToString()));
              }
              if(NewCol.DefaultValue != OldCol.DefaultValue)
              {
                Param.Add(String.Format(CultureInfo.InvariantCulture, "Member {0}.{1} changed default value ({2}->{3}). This change will not be evolved.", NewClassDef.Name, NewAttMapping.Name, OldCol.DefaultValue, NewCol.DefaultValue));
              }
              if(NewCol.Precision != OldCol.Precision)
              {
                Param.Add(String.Format(CultureInfo.InvariantCulture, "Member {0}.{1} changed Precision value ({2}->{3}). This change will not be evolved.", NewClassDef.Name, NewAttMapping.Name, OldCol.Precision, NewCol.Precision));
              }
              if(NewCol.Scale != OldCol.Scale)
              {
                Param.Add(String.Format(CultureInfo.InvariantCulture, "Member {0}.{1} changed Scale value ({2}->{3}). This change will not be evolved.", NewClassDef.Name, NewAttMapping.Name, OldCol.Scale, NewCol.Scale));
              }
              if(NewCol.SqlType != OldCol.SqlType)
              {
                Param.Add(String.Format(CultureInfo.InvariantCulture, "Member {0}.{1} changed datatype ({2}->{3}). This change will not be evolved.", NewClassDef.Name, NewAttMapping.Name, OldCol.SqlType, NewCol.SqlType));
              }
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Builds warnings in this order: mapper and column changes, new-attribute checks (which also
    /// add to Errors), members whose storage disappears, new auto-increment columns, and versioning
    /// changes. The auto-increment checks read NewColumns, so they find nothing unless
    /// CalculateScript has run first.
    /// </summary>
    public string[] GenerateWarnings()
    {
      List<string> RetVal = new List<string>();

      ForEachMemberMappingPair(new TBoldMemberMappingPairAction(DetectMapperChange), true, RetVal);
      CheckNewAttributes(RetVal);
      
      //Warn for removal of storage of old data
      foreach(ClassDefinition OldClassDef in OldMapping.Classes)
      {
        ClassDefinition NewClassDef = TranslateClassName(OldClassDef, OldMapping, NewMapping);
        foreach(StructuralFeatureDefinition OldMemberMapping in OldClassDef.AllFeatures)
        {
          StructuralFeatureDefinition NewMemberMapping;
          if (NewClassDef != null)
          {
            NewMemberMapping = TranslateMemberName(OldClassDef, NewClassDef, OldMemberMapping, OldMapping, NewMapping);
          }
          else
          {
            NewMemberMapping = null;
          }
          if(NewMemberMapping == null)
          {
            // The suffix explains the loss: " (class no longer exists)", or " (class now called
            // X)" when the class was matched through a former name.
            string TranslationString = string.Empty;
            string s = String.Format("Data stored in column {0}.{1} for member {2}.{3} will be lost", OldMemberMapping.Alias.Table.Name, OldMemberMapping.ColumnsAsString, OldClassDef.Name, OldMemberMapping.Name);
            if(NewClassDef == null)
            {
              TranslationString = " (class no longer exists)";
            }
            else if(NewClassDef.Name != OldClassDef.Name)
            {
              TranslationString = String.Format(" (class now called {0})", NewClassDef.Name);
            }
            RetVal.Add(String.Format("{0}{1}", s, TranslationString));
          }
        }
      }
      
      //Warn for changed column definition in new storage
      foreach(ClassDefinition NewClassDef in NewMapping.Classes)
      {
        ClassDefinition OldClassDef = TranslateClassName(NewClassDef, NewMapping, OldMapping);
        foreach(StructuralFeatureDefinition NewMemberMapping in NewClassDef.AllFeatures)
        {
          if(NewMemberMapping is AttributeDefinition)
          {
            AttributeDefinition NewAttMapping = (AttributeDefinition)NewMemberMapping;
            
            if(NewAttMapping.AttributeMapper.CaseIndependentEqual("AutoInc"))
            {
              // Stays true unless an old counterpart was AutoInc on the same table, both had
              // exactly one column, and the column names match. Old AutoInc Person.Id against new
              // AutoInc Person.Id gives no warning.
              var flaggAsNonExisting = true;
              if (OldClassDef != null)
              {
                var OldSf = TranslateMemberName(NewClassDef, OldClassDef, NewMemberMapping, NewMapping, OldMapping);
                var OldAttMapping = OldSf as AttributeDefinition;
                if (OldAttMapping != null)
                {
                  //Previous column was flaggad as autoInc to
                  flaggAsNonExisting = !(OldAttMapping.AttributeMapper.CaseIndependentEqual("AutoInc") && 
                                        OldAttMapping.Alias.Table.Name == NewAttMapping.Alias.Table.Name && 
                                        OldAttMapping.Columns.Count == 1 && NewAttMapping.Columns.Count == 1) || OldAttMapping.Columns[0].Name != NewAttMapping.Columns[0].Name; 
                }
              }
              if (flaggAsNonExisting)
              {
                foreach(ColumnDefinition Col in NewAttMapping.Columns)
                {
                  if(NewColumns.ContainsKey(Col.Table.Name+"."+Col.Name))
                  {
                    RetVal.Add(String.Format("Column {0}.{1} is marked as auto-increment. Adding auto-increment columns during evolve may result in data inconsistency, and is not supported for all databases!", Col.Table.Name, Col.Name));
                  }
                }
              }
            }
          }
        }
        
        foreach(AliasDefinition NewAlias in NewClassDef.AllAliases)
        {
          IEnumerator KeyEnum = NewAlias.Keys.GetEnumerator();
          while(KeyEnum.MoveNext())
          {
            KeyImplementation Impl = (KeyImplementation)(KeyEnum.Current);

            if(Impl.AutoInc)
            {
              // When the old class has an alias of the same name, the warning is kept only if that
              // alias has a same-named key that was not auto-increment. A missing old key clears
              // it.
              var flaggAsNonExisting = true;
              if (OldClassDef != null)
              {
                var OldAlias = OldClassDef.AllAliases[NewAlias.Name];
                if (OldAlias != null)
                {
                  var OldKey = OldAlias.Keys[Impl.Key.Name];
                  flaggAsNonExisting = OldKey != null && !OldKey.AutoInc;
                }
              }
              if (flaggAsNonExisting)
              {
                foreach(ColumnReference Col in Impl.KeyColumns)
                {
                  ColumnDefinition ColDef = Col.Column;
                  if(NewColumns.ContainsKey(ColDef.Table.Name+"."+ColDef.Name))
                  {
                    RetVal.Add(String.Format("Column {0}.{1} is marked as auto-increment. Adding auto-increment columns during evolve may result in data inconsistency, and is not supported for all databases!", ColDef.Table.Name, ColDef.Name));
                  }
                }
              }
            }

          }
        }
        
      }
      
      //Warn for change in versionstrategy
      foreach(ClassDefinition NewClassDef in NewMapping.Classes)
      {
        ClassDefinition OldClassDef = TranslateClassName(NewClassDef, NewMapping, OldMapping);
      
        if(OldClassDef != null)
        {
          // Versioning counts as on when any own alias has a StartTimeColumn. One versioned alias
          // in the new class and none in the old one gives a warning.
          bool NewExistingInstances = false;
          bool OldExistingInstances = false;
          
          foreach(AliasDefinition Alias in NewClassDef.Aliases)
          {
            NewExistingInstances = NewExistingInstances || Alias.StartTimeColumn != null;
          }
          
          foreach(AliasDefinition Alias in OldClassDef.Aliases)
          {
            OldExistingInstances = OldExistingInstances || Alias.StartTimeColumn != null;
          }

          if(NewExistingInstances != OldExistingInstances)
          {
            RetVal.Add(String.Format("Class {0} has changed its setting for Versioning. This is not supported during evolve!", NewClassDef.Name));
          }
          
        }
      }
      
      return RetVal.ToArray();
    }

    private void DetectTypeClashes()
    {
      ForEachMemberMappingPair(new TBoldMemberMappingPairAction(DetectTypeClashesAction), true, null);
    }

    private void DetectTypeClashesAction(
      Eco.Persistence.ORMapping.ClassDefinition NewClassDef, Eco.Persistence.ORMapping.ClassDefinition OldClassDef, 
      Eco.Persistence.ORMapping.StructuralFeatureDefinition NewMemberMapping, Eco.Persistence.ORMapping.StructuralFeatureDefinition OldMemberMapping, 
      Object Param)
    {
    }
    /// <summary>
    /// Joins both scripts' logs, pre-script first. ExecuteScript clears them when it starts.
    /// </summary>
    public string[] GenerateExecutedStatements()
    {
      ArrayList ErrorsList = new ArrayList();
      ErrorsList.AddRange(fPreScript.InternalLog);
      ErrorsList.AddRange(fScript.InternalLog);
     
      return ErrorsList.ToArray(typeof(String)) as string[];
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the collected errors.
    /// </summary>
    public string[] GenerateErrors()
    {
      string[] RetVal = new String[Errors.Count];
      Errors.CopyTo(RetVal, 0);
      return RetVal;
    }

    #endregion

    public FormerNamesHandler GetFormerNamesHandler()
    {
      return fFormerNames;
    }

    public IDatabase Database
    {
      get
      {
        return fDatabase;
      }
    }



	}
}
