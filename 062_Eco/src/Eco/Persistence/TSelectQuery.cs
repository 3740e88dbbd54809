/*
 * Assembles the text of one SELECT statement from the column references, aliases, key joins, type
 * discriminators, timestamp bounds and extra where clauses collected on the query. GenerateSql
 * drives the work. It gathers aliases, picks the primary one, links every other alias to it
 * through chains of key joins, and builds the select list starting with the primary key columns.
 * It can merge in a secondary query whose aliases get a _sec suffix. It then writes the FROM part,
 * in either SQL92 join form or comma-list form, followed by a combined WHERE and ORDER BY.
 * GenerateSql sets PrimaryAlias and PrimaryKeyImplementation, so they mean something only after it
 * has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Eco.Persistence.ORMapping;
using Eco.DataRepresentation;
using Eco.Exceptions;
using Eco.Support;
using System.Diagnostics;
using Eco.Persistence.Connection;
using Eco.Persistence.Configuration;

namespace Eco.Persistence
{
  public class TSelectQuery
  {
    /// <summary>
    /// Used only when rendering the primary key columns of the select list.
    /// </summary>
    public string PrimaryKeyColumnPrefix { get; set; }= null;
    public ColumnReferenceCollection Columns { get; private set; }
    public IList<string> OrderBy { get; private set; }
    public IList<string> WhereClause{ get; private set; }
    /// <summary>
    /// -1 means no timestamp filter, int.MaxValue asks for rows whose TIMESTAMPSTOP equals
    /// int.MaxValue, and any other value selects the versions valid at that timestamp.
    /// </summary>
    public int TimeStampCondition { get; private set; }
    public AliasDefinition TimeStampStartAlias { get; private set; }
    public AliasDefinition TimeStampStopAlias { get; private set; }
    
    public AliasCollection Aliases { get; private set; }
    public AliasDefinition PrimaryAlias { get; private set; }

    public KeyImplementation PrimaryKeyImplementation { get; private set; }

    public DiscriminatorDefCollection TypeDiscriminators { get; private set; }
    public DiscriminatorImplementationCollection TypeDiscriminatorImplementations { get; private set; }
    public SqlDatabaseConfig Config { get; private set; }

    /// <summary>
    /// Set once through AddColumnsFromQuery; its columns and joins are merged into this query's SQL
    /// under _sec aliases.
    /// </summary>
    private TSelectQuery fSecondaryQuery = null;
    private KeyDefinition fSecondaryQueryKeyDef = null;
    private KeyImplementation fSecondaryQueryKeyImpl = null;

    public TSelectQuery(SqlDatabaseConfig Config)
    {
      this.Columns = new ColumnReferenceCollection();
      this.OrderBy = new List<string>();
      this.WhereClause = new List<string>();
      this.TimeStampCondition = -1;
      this.Aliases = new AliasCollection();
      this.TypeDiscriminators = new DiscriminatorDefCollection();
      this.TypeDiscriminatorImplementations = new DiscriminatorImplementationCollection();
      this.Config = Config;
    }

    public void AddAlias(AliasDefinition Alias)
    {
      // The indexer yields null for an unknown name. A second alias with an existing name is not
      // added, so the first one registered wins; debug builds assert that it is the same instance.
      AliasDefinition Test = this.Aliases[Alias.Name];

      if (Test == null) //if not found...
      {
        this.Aliases.Add(Alias);
      }
      else
      {
        Debug.Assert(Object.ReferenceEquals(Test,Alias),"Duplicate alias names in query: "+Test.Name);
      }
    }

    /// <returns> The list of aliases that are not in the primary key.</returns>
    private ArrayList CollectAliases(AliasDefinition IdAliasCandidate)
    {
      // Collect all aliases
      foreach (ColumnReference Column in this.Columns)
      {
        this.AddAlias(Column.Alias);
      }
      // Timestamp aliases are needed only when a condition will be written on them.
      if (this.TimeStampCondition != -1)
      {
        this.AddAlias(this.TimeStampStartAlias);
        this.AddAlias(this.TimeStampStopAlias);
      }

      // Find primary alias
      this.PrimaryAlias = null;
      ArrayList ToBeJoined = new ArrayList();

      // A main alias always becomes primary and pushes any earlier primary into the join list, so
      // the last main alias wins. Without a main alias, the first alias with an id key is chosen.
      // Example: aliases A (with id key) then B (main) give primary B and join list [A].
      foreach (AliasDefinition Alias in this.Aliases)
      {
        if (Alias.IsMainAlias)
        {
          if (this.PrimaryAlias != null)
          {
            ToBeJoined.Add(this.PrimaryAlias);
          }
          this.PrimaryAlias = Alias;
        }
        else if ((this.PrimaryAlias == null) && Alias.HasIdKey)
        {
          this.PrimaryAlias = Alias;
        }
        else
        {
          ToBeJoined.Add(Alias);
        }
      }
      if (this.PrimaryAlias == null)
      {
        // Falls back to the caller's candidate, which is then added so it appears in FROM.
        this.PrimaryAlias = IdAliasCandidate;
        this.AddAlias(this.PrimaryAlias);
      }
      Debug.Assert(this.PrimaryAlias != null, "No Primary Alias");
      return ToBeJoined;
    }

    /// <summary>
    /// Grows the set of joined aliases outward from the primary alias in passes. Each waiting alias
    /// joins the first already-joined alias it shares a join key with, and aliases joined earlier
    /// in a pass can serve later ones in the same pass. Those not yet reachable wait for the next
    /// pass, and each pass must join at least one. The result lists the join pairs, with the
    /// already-joined alias passed first to FindJoinKey.
    /// </summary>
    private ArrayList CalculateJoins(ArrayList ToBeJoined)
    {
      ArrayList AliasesJoined = new ArrayList();
      AliasesJoined.Add(this.PrimaryAlias);
      ArrayList JoinedKeys = new ArrayList();

      while (ToBeJoined.Count > 0)
      {
        ArrayList CouldNotBeJoined = new ArrayList();
        for (int I = 0; I < ToBeJoined.Count; I++)
        {
          AliasDefinition Alias = (AliasDefinition)ToBeJoined[I];
          TKeyJoinPair Pair = null;
          int J = 0;
          while ((J < AliasesJoined.Count) && (Pair == null))
          {
            Pair = TKeyJoinPair.FindJoinKey((AliasDefinition)AliasesJoined[J], Alias);
            if (Pair != null)
            {
              JoinedKeys.Add(Pair);
              AliasesJoined.Add(Alias);
            }
            J++;
          }

          if (Pair == null)
          {
            CouldNotBeJoined.Add(Alias);
          }
        }

        Debug.Assert(ToBeJoined.Count > CouldNotBeJoined.Count, "No new aliases could be joined to already joined aliases!");
        ToBeJoined = CouldNotBeJoined;
        CouldNotBeJoined = null;
      }
      return JoinedKeys;
    }

    public void AddColumnsFromQuery(TSelectQuery Query, KeyImplementation KeyImpl, KeyDefinition KeyDef)
    {
      // Only one secondary query can be attached.
      Debug.Assert(this.fSecondaryQuery == null);
      this.fSecondaryQuery = Query;
      this.fSecondaryQueryKeyImpl = KeyImpl;
      this.fSecondaryQueryKeyDef = KeyDef;
    }

    public void CollectDiscriminators()
    {
      foreach (AliasDefinition Alias in this.Aliases)
      {
        foreach (DiscriminatorImplementation DiscImpl in Alias.Discriminators)
        {
          // Discriminators are keyed by name, so one shared by several aliases is added once, with
          // the implementation of the first alias met.
          if (this.TypeDiscriminators[DiscImpl.Discriminator.Name] == null)
          {
            this.TypeDiscriminators.Add(DiscImpl.Discriminator);
            this.TypeDiscriminatorImplementations.Add(DiscImpl);
          }
        }
      }
    }

    public string GenerateSql(ObjectIdCollection IdList, ColumnReferenceCollection ColumnsForIdList, IKeyMapper IdMapper, bool ImplicitTypeDiscriminators, AliasDefinition IdAliasCandidate, IParameterized Parameters)
    {
      StringBuilder SqlBuilder = new StringBuilder();

      // Alias collection must run first, because discriminator gathering and join calculation both
      // read the alias set it fills.
      ArrayList ToBeJoined = this.CollectAliases(IdAliasCandidate);
      if (ImplicitTypeDiscriminators)
        this.CollectDiscriminators();

      ArrayList JoinedKeys = this.CalculateJoins(ToBeJoined);


      #region IdKey & Columns
      List<string> SelectColumnList = new List<string>();
      Dictionary<string,string> SelectAliasMap = new Dictionary<string,string>();
      this.PrimaryKeyImplementation = this.PrimaryAlias.IdKey;

      // The select list runs primary key columns, then discriminator columns, then the rest.
      // SelectAliasMap serves only as a set for skipping repeats.
      for (int i = 0; i < this.PrimaryKeyImplementation.KeyColumns.Count; i++)
      {
        string AJ = this.PrimaryKeyImplementation.KeyColumns[i].AliasColumn(Config, PrimaryKeyColumnPrefix);
        if (!SelectAliasMap.ContainsKey(AJ))
        {
          SelectColumnList.Add(AJ);
          SelectAliasMap.Add(AJ,AJ);
        }
      }

      foreach (DiscriminatorImplementation DiscImpl in this.TypeDiscriminatorImplementations)
      {
        string DCD = DiscImpl.ColumnRef.AliasColumn(Config);
        if (!SelectAliasMap.ContainsKey(DCD))
        {
          SelectColumnList.Add(DCD);
          SelectAliasMap.Add(DCD, DCD);
        }
      }

      for (int i = 0; i < this.Columns.Count; i++)
      {
        // Key columns were already emitted above with the primary key prefix.
        if (!this.PrimaryKeyImplementation.KeyColumns.Contains(this.Columns[i]))
        {
          string CJ = this.Columns[i].AliasColumn(Config);
          if (!SelectAliasMap.ContainsKey(CJ))
          {
            SelectColumnList.Add(CJ);
            SelectAliasMap.Add(CJ, CJ);
          }
        }
      }
      #endregion //IdKey & Columns

      // Generate rest of query string.
      if (this.fSecondaryQuery != null)
      {
        // Add the secondary query like a regular one
        ToBeJoined = this.fSecondaryQuery.CollectAliases(null);
        ArrayList SecondaryJoinedKeys = this.fSecondaryQuery.CalculateJoins(ToBeJoined);

        foreach (TKeyJoinPair Pair in SecondaryJoinedKeys)
        {
          // The suffix keeps the secondary query's aliases apart from this query's even when both
          // use the same tables.
          Pair.Alias1PostFix = "_sec";
          Pair.Alias2PostFix = "_sec";
        }
        JoinedKeys.AddRange(SecondaryJoinedKeys);
        //Columns
        TKeyJoinPair SecondaryQueryJoin = null;
        for (int i = 0; i < this.fSecondaryQuery.Columns.Count; i++)
        {
          string CJ = string.Format(CultureInfo.InvariantCulture, "{0}.{1}",
            this.Config.QuoteName(this.fSecondaryQuery.Columns[i].Alias.Name + "_sec"),
            this.Config.QuoteName(this.fSecondaryQuery.Columns[i].Column.SqlName));
          if (!SelectAliasMap.ContainsKey(CJ))
          {
            SelectColumnList.Add(CJ);
            SelectAliasMap.Add(CJ, CJ);
          }
        }
        // find the key that joins the secondary query
        foreach (AliasDefinition a2 in this.fSecondaryQuery.Aliases)
          foreach (KeyImplementation ki in a2.Keys)
            if (SecondaryQueryJoin == null && ki.Key == this.fSecondaryQueryKeyDef) // test for reference equality
            {
              // ki.Key is compared by reference with the key definition given to
              // AddColumnsFromQuery. The join runs from this query's key implementation to the
              // first match, and its timestamp is left out.
              SecondaryQueryJoin = new TKeyJoinPair(this.fSecondaryQueryKeyImpl, ki);
            }
        if (SecondaryQueryJoin == null)
        {
          // no good join was found
          throw new EcoException("Unable to join the secondary query");
        }
        else
        {
          SecondaryQueryJoin.Alias2PostFix = "_sec";
          SecondaryQueryJoin.IncludeTimeStampInJoin = false;
          JoinedKeys.Add(SecondaryQueryJoin);
        }
      }
      //done secondary query

      Dictionary<string, string> idLookup = new Dictionary<string, string>();
      // A set of quoted primary key column names, compared by name only, whatever alias they
      // belong to.
      foreach (ColumnReference cRef in this.PrimaryKeyImplementation.KeyColumns)
      {
        string cColname = Config.QuoteName(cRef.Column.SqlName);
        idLookup[cColname] = cColname;
      }


      // Remaining needed tables for joins and whereclause
      for (int i = 0; i < JoinedKeys.Count; i++)
      {
        TKeyJoinPair Pair = (TKeyJoinPair)JoinedKeys[i];
        // Columns from both sides of each join are selected unless already listed or named like a
        // primary key column. The second loop requires both keys to have the same number of
        // columns.
        for (int kc = 0; kc < Pair.Key1.KeyColumns.Count; kc++)
        {
          string ccol = Config.QuoteName(Pair.Key1.KeyColumns[kc].Column.SqlName);
          string CJ = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", Config.QuoteName(Pair.Alias1EffectiveName), ccol);
          if (!SelectAliasMap.ContainsKey(CJ) && !idLookup.ContainsKey(ccol))
          {
            SelectColumnList.Add(CJ);
            SelectAliasMap.Add(CJ, CJ);
          }
        }
        for (int kc = 0; kc < Pair.Key1.KeyColumns.Count; kc++)
        {
          string ccol = Config.QuoteName(Pair.Key2.KeyColumns[kc].Column.SqlName);
          string CJ = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", Config.QuoteName(Pair.Alias2EffectiveName), ccol);
          if (!SelectAliasMap.ContainsKey(CJ) && !idLookup.ContainsKey(ccol))
          {
            SelectColumnList.Add(CJ);
            SelectAliasMap.Add(CJ, CJ);
          }
        }
      }

      SqlBuilder.Append(
          EcoSupport.SeparateStringCollection(SelectColumnList, ", ", "SELECT ", " "));

      // Reorder JOINED KEYS to fit the SQL92 join syntax (if neccessary).
      for (int i = 0; i < JoinedKeys.Count-1;)
      {
        TKeyJoinPair Pair = (TKeyJoinPair)JoinedKeys[i];
        for (int j = i+1; j < JoinedKeys.Count; j++)
        {
          TKeyJoinPair Pair2 = (TKeyJoinPair)JoinedKeys[j];
          if (Pair.Alias1EffectiveName == Pair2.Alias2EffectiveName)
          {
            JoinedKeys.RemoveAt(i);
            JoinedKeys.Insert(j, Pair);
            break;
          }
        }
        if (Pair == JoinedKeys[i])
          i++;
      }

      SqlBuilder.Append("FROM ");

      // Table names.
      if (this.Config.UseSQL92Joins)
      {
        // In SQL92 form the primary alias opens the FROM list, and each pair adds its second alias
        // as an INNER JOIN.
        SqlBuilder.Append(this.PrimaryAlias.AliasTable(Config));
        SqlBuilder.Append(" ");
        //SQL92 styled joins.
        for (int i = 0; i < JoinedKeys.Count; i++)
        {
          TKeyJoinPair Pair = (TKeyJoinPair)JoinedKeys[i];
          SqlBuilder.AppendFormat(CultureInfo.InvariantCulture, "INNER JOIN {0} {1} ON ",
            this.Config.QuoteName(Pair.Key2.Alias.Table.SqlName),
            this.Config.QuoteName(Pair.Alias2EffectiveName));

          // SelectColumnList is reused here as scratch space for the ON conditions and is replaced
          // again before the WHERE part.
          SelectColumnList = new List<string>();
          Pair.GenerateJoinConditions(SelectColumnList, Config);
          SqlBuilder.Append(EcoSupport.SeparateStringCollection(SelectColumnList, " AND ", "", " "));
        }
      }
      else //Old SQL90 syntax.
      {
        List<string> AliasList = new List<string>();
        
        // In the older form every alias is listed, secondary ones included, and the join
        // conditions go into WHERE instead.
        foreach (AliasDefinition Alias in this.Aliases)
          AliasList.Add(Alias.AliasTable(Config));
        if (fSecondaryQuery != null)
          foreach (AliasDefinition Alias in fSecondaryQuery.Aliases)
            AliasList.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1}",
              this.Config.QuoteName(Alias.Table.SqlName),
              Config.QuoteName(Alias.Name + "_sec")));
        SqlBuilder.Append(EcoSupport.SeparateStringCollection(AliasList, ", ", "", " "));
      }

      // Join Conditions & WHERE Clause
      SelectColumnList = new List<string>();

      // Add join conditions for SQL90, since the SQL92 conditions are
      // added in "INNER JOIN" chunks.
      if (!this.Config.UseSQL92Joins)
        for (int i = 0; i < JoinedKeys.Count; i++)
          ((TKeyJoinPair)JoinedKeys[i]).GenerateJoinConditions(SelectColumnList, Config);
      
      // The id list restricts either the given columns or, when none are given, the primary key
      // columns.
      if (IdList != null)
      {
        if (ColumnsForIdList != null)
          SelectColumnList.Add(IdMapper.IdListToWhereFragment(IdList, Parameters, 
            ColumnsForIdList.CreateStringCollection(AliasMode.UseAlias, Config)));
        else
          SelectColumnList.Add(IdMapper.IdListToWhereFragment(IdList, Parameters,
            this.PrimaryKeyImplementation.KeyColumns.CreateStringCollection(AliasMode.UseAlias, Config))); 
      }
      // Example: timestamp 42 yields TIMESTAMPSTART <= 42 and TIMESTAMPSTOP >= 42, picking the
      // version valid at 42.
      if (this.TimeStampCondition == int.MaxValue)
      {
        SelectColumnList.Add(string.Format(CultureInfo.InvariantCulture, "({0}.{1} = {2})",
          this.Config.QuoteName(this.TimeStampStopAlias.Name),
          Config.QuoteName("TIMESTAMPSTOP"),
          this.TimeStampCondition));
      }
      else if (this.TimeStampCondition != -1)
      {
        SelectColumnList.Add(string.Format(CultureInfo.InvariantCulture, "({0}.{1} <= {2})",
          this.Config.QuoteName(this.TimeStampStartAlias.Name),
          Config.QuoteName("TIMESTAMPSTART"),
          this.TimeStampCondition));
        SelectColumnList.Add(string.Format(CultureInfo.InvariantCulture, "({0}.{1} >= {2})",
          this.Config.QuoteName(this.TimeStampStopAlias.Name),
          Config.QuoteName("TIMESTAMPSTOP"),
          this.TimeStampCondition));
      }
      //secondary query
      if (fSecondaryQuery != null)
      {
        // The secondary query is filtered on its own _sec aliases, using this query's timestamp.
        if (this.TimeStampCondition == int.MaxValue)
        {
          SelectColumnList.Add(string.Format(CultureInfo.InvariantCulture, "({0}.{1} = {2})",
            this.Config.QuoteName(this.fSecondaryQuery.TimeStampStopAlias.Name + "_sec"),
            Config.QuoteName("TIMESTAMPSTOP"),
            this.TimeStampCondition));
        }
        else if (this.TimeStampCondition != -1)
        {
          SelectColumnList.Add(string.Format(CultureInfo.InvariantCulture, "({0}.{1} <= {2})",
            this.Config.QuoteName(this.fSecondaryQuery.TimeStampStartAlias.Name + "_sec"),
            Config.QuoteName("TIMESTAMPSTART"),
            this.TimeStampCondition));
          SelectColumnList.Add(string.Format(CultureInfo.InvariantCulture, "({0}.{1} >= {2})",
            this.Config.QuoteName(this.fSecondaryQuery.TimeStampStopAlias.Name + "_sec"),
            Config.QuoteName("TIMESTAMPSTOP"),
            this.TimeStampCondition));
        }
      }

      // The hashtable acts as a set, so each key implementation's constant-column conditions are
      // written once even if it appears in several joins.
      Hashtable KeyImplColl = new System.Collections.Hashtable();
      for (int i = 0; i < JoinedKeys.Count;i++)
      {
        TKeyJoinPair Pair = (TKeyJoinPair)JoinedKeys[i];
        KeyImplColl[Pair.Key1] = Pair.Key1;
        KeyImplColl[Pair.Key2] = Pair.Key2;
      }
      KeyImplColl[this.PrimaryKeyImplementation] = this.PrimaryKeyImplementation;

      foreach (KeyImplementation Key in KeyImplColl.Values)
      {
        for (int j = 0; j < Key.ConstantColumns.Count; j++)
        {
          SelectColumnList.Add(string.Format(CultureInfo.InvariantCulture,"{0}.{1} = {2}",
            this.Config.QuoteName(Key.Alias.Name),
            this.Config.QuoteName(Key.ConstantColumns[j].ColumnRef.Column.SqlName),
            Key.ConstantColumns[j].Mapper.DefaultDbValue(Key.ConstantColumns[j].Value, Config)));
        }
      }

      // Caller clauses are wrapped in parentheses so that an OR inside one cannot spread across
      // the AND-joined conditions.
      for (int i = 0; i < this.WhereClause.Count; i++)
      {
        SelectColumnList.Add(string.Format(CultureInfo.InvariantCulture, "({0})",this.WhereClause[i]));
      }

      // All conditions are ANDed together, and WHERE is written only if there is at least one.
      if (SelectColumnList.Count > 0)
      {
        SqlBuilder.Append("WHERE ");
        SqlBuilder.Append(
          EcoSupport.SeparateStringCollection(SelectColumnList, " AND ", "", " "));
      }

      if (this.OrderBy.Count != 0)
      {
        SqlBuilder.Append("ORDER BY");
        SqlBuilder.Append(
          EcoSupport.SeparateStringCollection(this.OrderBy, ", ", "", ""));
      }

      return SqlBuilder.ToString();
    }

    public void SetTimeStampCondition(int TimeStamp, AliasDefinition TSStartAlias, AliasDefinition TSStopAlias)
    {
      // Passing -1 turns the filter off again.
      this.TimeStampCondition = TimeStamp;
      this.TimeStampStopAlias = TSStopAlias;
      this.TimeStampStartAlias = TSStartAlias;
    }

    public void AddDiscriminator(DiscriminatorImplementation Discriminator)
    {
      // Adds the implementation directly, without the by-name check that CollectDiscriminators
      // does.
      this.AddAlias(Discriminator.Alias);
      this.TypeDiscriminatorImplementations.Add(Discriminator);
    }

    public void AddAliases(AliasCollection Aliases)
    {
      foreach (AliasDefinition Alias in Aliases)
      {
        AddAlias(Alias);
      }

    }
  }
}
