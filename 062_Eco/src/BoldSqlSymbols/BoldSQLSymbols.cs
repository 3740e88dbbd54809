/*
 * Turns the nodes of a parsed OCL-style expression into SQL by giving each operation a symbol
 * object whose BuildWCFOrQuery fills the node's WCF, its Query, or both. A symbol takes its
 * arguments' WCFs and queries with RelinquishWCF and RelinquishQuery and combines them into new
 * WCF trees such as infix, prefix, postfix, EXISTS and group-function nodes. When an argument
 * still carries a query after its WCF is used, the combined WCF is placed inside that query and
 * the node's WCF becomes an EXISTS over it. TBoldSqlSymbols builds one shared instance of each
 * registered symbol in its static constructor and hands those instances out by name.
 */
using System;
using System.Globalization;
using System.Collections;
using Eco.Support;

using BoldSqlNodes;
using BoldSQLQuery;
using Eco.Persistence.Impl;
using Eco.Exceptions;

namespace BoldSqlSymbols
{
  /// <summary>
  /// Base of every symbol; its Name is the key that FindSymbolByName matches, and subclasses
  /// override Name, SqlName or BuildWCFOrQuery as needed.
  /// </summary>
  public class TBSS_Symbol : TBoldSqlSymbol
  {
    /// <summary>
    /// Holds the derived name after the first read, so the type name is parsed once per instance.
    /// </summary>
    string fName;

    public override string Name
    {
      get
      {
        if (string.IsNullOrEmpty(fName))
        {
          // Drops the first five characters of the type name, e.g. TBSS_AllInstances gives
          // "AllInstances" and TBSS_toLower gives "toLower"; a type name shorter than five
          // characters would make Substring throw.
          fName = GetType().Name.Substring(5);
          int i = fName.IndexOf('$');
          if (i != -1)
          {
            fName = fName.Substring(0, i - 1); // Sometimes classnames can contain a number of $ signs. Only take first part
          }
        }
        return fName;
      }
    }

    public TBSS_Symbol() { }
  }

  public class TBoldSqlSymbols
  {
    /// <summary>
    /// Shared by all lookups, so each symbol instance serves every query and must keep no per-query
    /// state; BuildWCFOrQuery writes only to the nodes it is given.
    /// </summary>
    private static ArrayList C_SqlSymbols;

    /// <summary>
    /// TBSS_Add is added twice; because lookup returns the first match, the order of this list
    /// decides which instance answers a name.
    /// </summary>
    static TBoldSqlSymbols()
    {
      C_SqlSymbols = new ArrayList();
      C_SqlSymbols.Add(new TBSS_Add());
      C_SqlSymbols.Add(new TBSS_Equal());
      C_SqlSymbols.Add(new TBSS_NotEqual());
      C_SqlSymbols.Add(new TBSS_Add());
      C_SqlSymbols.Add(new TBSS_Subtract());
      C_SqlSymbols.Add(new TBSS_Multiply());
      C_SqlSymbols.Add(new TBSS_Divide());
      C_SqlSymbols.Add(new TBSS_Less());
      C_SqlSymbols.Add(new TBSS_Greater());
      C_SqlSymbols.Add(new TBSS_LessEQ());
      C_SqlSymbols.Add(new TBSS_GreaterEQ());
      C_SqlSymbols.Add(new TBSS_Div());
      C_SqlSymbols.Add(new TBSS_Mod());
      C_SqlSymbols.Add(new TBSS_or());
      C_SqlSymbols.Add(new TBSS_and());
      C_SqlSymbols.Add(new TBSS_xor());
      C_SqlSymbols.Add(new TBSS_implies());
      C_SqlSymbols.Add(new TBSS_not());
      C_SqlSymbols.Add(new TBSS_UnaryMinus());
      C_SqlSymbols.Add(new TBSS_isNull());
      C_SqlSymbols.Add(new TBSS_notNull());
      C_SqlSymbols.Add(new TBSS_Size());
      C_SqlSymbols.Add(new TBSS_Select());
      C_SqlSymbols.Add(new TBSS_reject());
      C_SqlSymbols.Add(new TBSS_Collect());
      C_SqlSymbols.Add(new TBSS_orderby());
      C_SqlSymbols.Add(new TBSS_orderDescending());
      C_SqlSymbols.Add(new TBSS_orderGeneric());
      C_SqlSymbols.Add(new TBSS_AllInstances());
      C_SqlSymbols.Add(new TBSS_SQLLike());
      C_SqlSymbols.Add(new TBSS_StartsWith());
      C_SqlSymbols.Add(new TBSS_Contains());
      C_SqlSymbols.Add(new TBSS_SQLLikeCaseInsensitive());
      C_SqlSymbols.Add(new TBSS_includes());
      C_SqlSymbols.Add(new TBSS_Sum());
      C_SqlSymbols.Add(new TBSS_Average());
      C_SqlSymbols.Add(new TBSS_MinValue());
      C_SqlSymbols.Add(new TBSS_Maxvalue());
      C_SqlSymbols.Add(new TBSS_Length());
      C_SqlSymbols.Add(new TBSS_Exists());
      C_SqlSymbols.Add(new TBSS_ForAll());
      C_SqlSymbols.Add(new TBSS_NotEmpty());
      C_SqlSymbols.Add(new TBSS_isEmpty());
      C_SqlSymbols.Add(new TBSS_ToUpper());
      C_SqlSymbols.Add(new TBSS_toLower());
      C_SqlSymbols.Add(new TBSS_union());
      C_SqlSymbols.Add(new TBSS_Intersection());
      C_SqlSymbols.Add(new TBSS_Difference());
      C_SqlSymbols.Add(new TBSS_ModifiedSinceTimeStamp());
      C_SqlSymbols.Add(new TBSS_OclIsTypeOf());
      C_SqlSymbols.Add(new TBSS_OclIsKindOf());
      C_SqlSymbols.Add(new TBSS_FilterOnType());
      C_SqlSymbols.Add(new TBSS_OclAsType());
      C_SqlSymbols.Add(new TBSS_SqlPassthrough());
      C_SqlSymbols.Add(new TBSS_SqlPassthroughObjects());
    }

    /// <summary>
    /// Scans the list in order, compares names with EcoSupport.CaseIndependentEqual and returns the
    /// first match; an unknown name ends in InvalidOperationException rather than null.
    /// </summary>
    public static TBSS_Symbol FindSymbolByName(string Name)
    {
      for (int i = 0; i < C_SqlSymbols.Count; i++)
      {
        if (EcoSupport.CaseIndependentEqual((C_SqlSymbols[i] as TBSS_Symbol).Name, Name))
          return (C_SqlSymbols[i] as TBSS_Symbol);
      }
      throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Unable to find SqlSymbol for \"{0}\"", Name));
    }
  }
  //-----------------------------------------------------------------
  public class TBSS_BinarySymbol : TBSS_Symbol
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      // Both argument WCFs are taken before CollectArgWCFs runs, so it wraps this infix and not
      // the bare arguments; the last flag is false only for an associative operation whose parent
      // is the same operation, as in a chain a+b+c.
      OperationNode.WCF = new TBoldSQLWCFBinaryInfix(OperationNode.Args[0].RelinquishWCF(), OperationNode.Args[1].RelinquishWCF(), SqlName, (!OperationNode.IsAssociative) || (!OperationNode.ParentIsSameOperation));
      CollectArgWCFs(OperationNode);
    }

    /// <summary>
    /// The right argument is handled first; if both carry queries, the right query gets the infix
    /// inside an EXISTS, and that EXISTS then becomes a condition of the left query, giving
    /// EXISTS(left query with EXISTS(right query with infix)).
    /// </summary>
    protected void CollectArgWCFs(TBoldSqlOperation OpNode)
    {
      if (OpNode.Args[1].HasQuery)
      {
        ConvertQueryToWCF(OpNode.Args[1], OpNode);
      }
      if (OpNode.Args[0].HasQuery)
      {
        ConvertQueryToWCF(OpNode.Args[0], OpNode);
      }
    }

    /// <summary>
    /// Moves the destination's current WCF into the source's query as a condition and replaces it
    /// with an EXISTS over that query, using the query's MainAlias when set, or else the alias
    /// reference the source node supplies for that query.
    /// </summary>
    protected void ConvertQueryToWCF(TBoldSqlNode SourceNode, TBoldSqlNode DestNode)
    {
      TBoldSQLQuery DestNodeQuery = SourceNode.RelinquishQuery();
      DestNodeQuery.AddWCF(DestNode.RelinquishWCF());
      if (DestNodeQuery.MainAlias != null)
        DestNode.WCF = new TBoldSQLWCFExists(DestNodeQuery, DestNodeQuery.MainAlias);
      else
        DestNode.WCF = new TBoldSQLWCFExists(DestNodeQuery, SourceNode.MainAliasRef(DestNodeQuery));
    }
  }

  // This symbol is used in polymorphic queries to compare TimeStamps between objects having different classes
  public class TBSS_ModifiedSinceTimeStamp : TBSS_BinarySymbol
  {
    /// <summary>
    /// Compares the column of the member mapper found for member index -2 (taken from its first
    /// column reference) with the right argument using "&gt;=", resolving the column alias against
    /// the left argument's query.
    /// </summary>
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {      
      ClassPersistenceMapper mapper = OperationNode.Args[0].ObjectMapper;
      TBoldMemberPersistenceMapper TimeStampMapper = mapper.MemberPersistenceMappers[mapper.MemberMapperIndexByMemberIndex(-2)];
      string ColumnName = TimeStampMapper.ColumnReferences[0].Column.SqlName;
      TBoldSQLQuery Query = OperationNode.Args[0].RelinquishQuery();
      TBoldSQLAliasReference AliasReference = OperationNode.Args[0].AliasReferenceForAlias(TimeStampMapper.ColumnReferences[0].Alias, Query, false);
      TBoldSQLWCFColumnRef ColumnRef = new TBoldSQLWCFColumnRef(AliasReference.GetColumnReference(ColumnName));
      TBoldSQLWCFBinaryInfix WCFBinaryInfix = new TBoldSQLWCFBinaryInfix(ColumnRef, OperationNode.Args[1].RelinquishWCF(), ">=");
      OperationNode.WCF = WCFBinaryInfix;

      // for versioned classes, we also check TIMESTAMPSTOP=latest version
      if (mapper.Versioned)
      {
        AliasReference = OperationNode.Args[0].AliasReferenceForAlias(mapper.StopTimeAlias, Query, false);
        ColumnRef = new TBoldSQLWCFColumnRef(AliasReference.GetColumnReference("TIMESTAMPSTOP"));
        WCFBinaryInfix = new TBoldSQLWCFBinaryInfix(ColumnRef, new TBoldSQLWCFInteger(int.MaxValue), "=");
        // The stop-time test is placed on the left of the AND and the earlier ">=" comparison on
        // the right.
        WCFBinaryInfix = new TBoldSQLWCFBinaryInfix(WCFBinaryInfix, OperationNode.WCF, "AND");
        OperationNode.WCF = WCFBinaryInfix;
      }
    }
  }

  public class TBSS_BinaryBooleanSymbol : TBSS_BinarySymbol
  {
  }

  /// <summary>
  /// Name is the operator text, so FindSymbolByName("=") returns this instance; the other
  /// comparison symbols below do the same with their own operator.
  /// </summary>
  public class TBSS_Equal : TBSS_BinaryBooleanSymbol
  {
    public override string Name
    {
      get { return "="; }
    }
  }

  public class TBSS_NotEqual : TBSS_BinaryBooleanSymbol
  {
    public override string Name
    {
      get { return "<>"; }
    }
  }

  public class TBSS_Less : TBSS_BinaryBooleanSymbol
  {
    public override string Name
    {
      get { return "<"; }
    }
  }

  public class TBSS_Greater : TBSS_BinaryBooleanSymbol
  {
    public override string Name
    {
      get { return ">"; }
    }
  }

  public class TBSS_LessEQ : TBSS_BinaryBooleanSymbol
  {
    public override string Name
    {
      get { return "<="; }
    }
  }

  public class TBSS_GreaterEQ : TBSS_BinaryBooleanSymbol
  {
    public override string Name
    {
      get { return ">="; }
    }
  }

  /// <summary>
  /// Found under the derived name "SQLLike" and emitted with the SQL keyword LIKE through the
  /// inherited binary build.
  /// </summary>
  public class TBSS_SQLLike : TBSS_BinarySymbol
  {
    public override string SqlName
    {
      get { return "LIKE"; }
    }
  }

  public abstract class TBSS_SqlLikeUsersBase : TBSS_BinarySymbol
  {
    /// <summary>
    /// Puts a backslash before each % and _ so literal text cannot act as a wildcard, e.g. "a_b%"
    /// becomes "a\_b\%".
    /// </summary>
    protected string ArmourString(string s)
    {
      return s.Replace("%", @"\%").Replace("_", @"\_");
    }

    public override string SqlName
    {
      get { return "LIKE"; }
    }

    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      // Only the right argument is rewritten into a pattern; the left is used as given.
      TBoldSqlWCF rightWCF = OperationNode.Args[1].RelinquishWCF();
      rightWCF = AdjustLikeArgument(rightWCF);
      OperationNode.WCF = new TBoldSQLWCFBinaryInfix(OperationNode.Args[0].RelinquishWCF(), rightWCF, SqlName, !OperationNode.IsAssociative || !OperationNode.ParentIsSameOperation);
      CollectArgWCFs(OperationNode);
    }

    protected abstract TBoldSqlWCF AdjustLikeArgument(TBoldSqlWCF arg);
  }

  public class TBSS_StartsWith : TBSS_SqlLikeUsersBase
  {
    protected override TBoldSqlWCF AdjustLikeArgument(TBoldSqlWCF arg)
    {
      // A string literal is escaped and suffixed at build time, e.g. "ab" becomes "ab%"; any other
      // WCF is joined to "%" with the "+" operator in SQL.
      if (arg is TBoldSQLWCFString)
        arg = new TBoldSQLWCFString(ArmourString((arg as TBoldSQLWCFString).Str) + "%");
      else
        arg = new TBoldSQLWCFBinaryInfix(arg, new TBoldSQLWCFString("%"), "+", true);
      return arg;
    }

    /// <summary>
    /// Emits STARTING WITH with the right argument as given rather than a LIKE pattern, and gives
    /// the left argument's query to this node when it has one.
    /// </summary>
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      if (OperationNode.Args[0].HasQuery)
        OperationNode.Query = OperationNode.Args[0].RelinquishQuery();

      OperationNode.WCF = new TBoldSQLWCFBinaryInfix(OperationNode.Args[0].RelinquishWCF(), OperationNode.Args[1].RelinquishWCF(), "STARTING WITH", (!OperationNode.IsAssociative) || (!OperationNode.ParentIsSameOperation));
      CollectArgWCFs(OperationNode);
    }
  }

  public class TBSS_Contains : TBSS_SqlLikeUsersBase
  {
    protected override TBoldSqlWCF AdjustLikeArgument(TBoldSqlWCF arg)
    {
      // A literal "ab" becomes "%ab%"; any other WCF becomes "%" + (arg + "%") in SQL.
      if (arg is TBoldSQLWCFString)
        arg = new TBoldSQLWCFString("%" + ArmourString((arg as TBoldSQLWCFString).Str) + "%");
      else
        arg = new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFString("%"), new TBoldSQLWCFBinaryInfix(arg,
          new TBoldSQLWCFString("%"), "+", true), "+", true);
      return arg;
    }
  }

  public class TBSS_SQLLikeCaseInsensitive : TBSS_SQLLike
  {
    /// <summary>
    /// Literal strings are upper-cased here with string.ToUpper, which follows the current culture,
    /// while other WCFs are wrapped in the upper-case function named by the database configuration.
    /// </summary>
    public TBoldSqlWCF BuildWCFOrQuery_MakeUpper(TBoldSqlNode Node, TBoldSQLNameSpace __NameSpace)
    {
      TBoldSqlWCF WCF = Node.RelinquishWCF();
      if (WCF is TBoldSQLWCFString)
        return new TBoldSQLWCFString((WCF as TBoldSQLWCFString).Str.ToUpper());
      else
        return new TBoldSQLWCFUnaryPrefix(WCF, __NameSpace.Database.Config.UpperCaseFunctionName);
    }
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      // Both sides are upper-cased before LIKE so the match does not depend on case; unlike the
      // base binary build, no grouping flag is passed.
      OperationNode.WCF = new TBoldSQLWCFBinaryInfix(BuildWCFOrQuery_MakeUpper(OperationNode.Args[0], __NameSpace), BuildWCFOrQuery_MakeUpper(OperationNode.Args[1], __NameSpace), SqlName);
      CollectArgWCFs(OperationNode);
    }
  }

  /// <summary>
  /// Arithmetic symbols override only Name, so the operator text is both the lookup key and,
  /// through the inherited build, the operation used in SQL.
  /// </summary>
  public class TBSS_Add : TBSS_BinarySymbol
  {
    public override string Name
    {
      get { return "+"; }
    }
  }

  public class TBSS_Subtract : TBSS_BinarySymbol
  {
    public override string Name
    {
      get { return "-"; }
    }
  }

  public class TBSS_Multiply : TBSS_BinarySymbol
  {
    public override string Name
    {
      get { return "*"; }
    }
  }

  public class TBSS_Divide : TBSS_BinarySymbol
  {
    public override string Name
    {
      get { return "/"; }
    }
  }

  /// <summary>
  /// No overrides; found under the derived names "or", "and" and "xor" and built by the inherited
  /// binary infix.
  /// </summary>
  public class TBSS_or : TBSS_BinarySymbol
  {
  }

  public class TBSS_and : TBSS_BinarySymbol
  {
  }

  public class TBSS_xor : TBSS_BinarySymbol
  {
  }

  public class TBSS_implies : TBSS_BinarySymbol
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      // Rewrites "a implies b" as NOT a OR b; CollectArgWCFs is not called here, so queries left
      // on the arguments are not wrapped in EXISTS.
      OperationNode.WCF = new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFUnaryPrefix(OperationNode.Args[0].RelinquishWCF(), "NOT"), OperationNode.Args[1].RelinquishWCF(), "OR");
    }
  }

  public class TBSS_UnarySymbol : TBSS_Symbol
  {
    /// <summary>
    /// The argument's query, if any, becomes this node's query, and the prefix wraps the argument's
    /// WCF using SqlName.
    /// </summary>
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      if (OperationNode.Args[0].HasQuery)
      {
        OperationNode.Query = OperationNode.Args[0].RelinquishQuery();
      }
      OperationNode.WCF = new TBoldSQLWCFUnaryPrefix(OperationNode.Args[0].RelinquishWCF(), SqlName);
    }
  }

  public class TBSS_not : TBSS_UnarySymbol
  {
  }

  public class TBSS_UnaryMinus : TBSS_UnarySymbol
  {
    /// <summary>
    /// "unary-" keeps lookup apart from the binary "-" registered by TBSS_Subtract, while the SQL
    /// still uses "-".
    /// </summary>
    public override string Name
    {
      get
      { return "unary-"; }
    }
    public override string SqlName
    {
      get
      { return "-"; }
    }
  }

  public class TBSS_isNull : TBSS_Symbol
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      TBoldSqlWCF WCFNQ;
      // The condition is built first; with an argument query it is added inside that query and the
      // node becomes EXISTS over it, so the result holds when some row in that query has a null
      // value.
      WCFNQ = new TBoldSQLWCFUnaryPostfix(OperationNode.Args[0].RelinquishWCF(), "IS NULL");
      if (OperationNode.Args[0].HasQuery)
      {
        // Query is read before RelinquishQuery is called, so the condition lands in the query that
        // is then taken over.
        OperationNode.Args[0].Query.AddWCF(WCFNQ);
        TBoldSQLQuery Query = OperationNode.Args[0].RelinquishQuery();
        WCFNQ = new TBoldSQLWCFExists(Query, Query.MainAlias);
      }
      OperationNode.WCF = WCFNQ;
    }
  }

  public class TBSS_notNull : TBSS_Symbol
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      TBoldSqlWCF WCFNQ;

      // Same scheme as TBSS_isNull with IS NOT NULL.
      WCFNQ = new TBoldSQLWCFUnaryPostfix(OperationNode.Args[0].RelinquishWCF(), "IS NOT NULL");
      if (OperationNode.Args[0].HasQuery)
      {
        OperationNode.Args[0].Query.AddWCF(WCFNQ);
        TBoldSQLQuery Query = OperationNode.Args[0].RelinquishQuery();
        WCFNQ = new TBoldSQLWCFExists(Query, Query.MainAlias);
      }
      OperationNode.WCF = WCFNQ;
    }
  }

  public class TBSS_Abs : TBSS_UnarySymbol
  {
  }

  public class TBSS_Floor : TBSS_UnarySymbol
  {
  }

  public class TBSS_Round : TBSS_UnarySymbol
  {
  }

  public class TBSS_ToUpper : TBSS_Symbol
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      if (OperationNode.Args[0].HasQuery)
      {
        OperationNode.Query = OperationNode.Args[0].RelinquishQuery();
      }
      // The function name comes from the database configuration, whereas TBSS_toLower always emits
      // LOWER.
      OperationNode.WCF = new TBoldSQLWCFUnaryPrefix(OperationNode.Args[0].RelinquishWCF(), __NameSpace.Database.Config.UpperCaseFunctionName);
    }
  }

  public class TBSS_toLower : TBSS_Symbol
  {
    public override string SqlName
    {
      get { return "LOWER"; }
    }
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      if (OperationNode.Args[0].HasQuery)
      {
        OperationNode.Query = OperationNode.Args[0].RelinquishQuery();
      }
      OperationNode.WCF = new TBoldSQLWCFUnaryPrefix(OperationNode.Args[0].RelinquishWCF(), SqlName);
    }
  }

  public class TBSS_Size : TBSS_Symbol
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      // In a value fetch, the argument's query is switched to COUNT(*), so the count itself is
      // fetched when it is the outermost node (HandleSQLFormulation gives the root its argument's
      // query). This node keeps no query: a size inside a condition stays a subquery. An argument
      // without a query gets a new one first.
      if (__NameSpace.IsValueFetch)
      {
        if (!OperationNode.Args[0].HasQuery)
          OperationNode.Args[0].NewQuery(__NameSpace);
        OperationNode.Args[0].Query.RetrieveCountStar();
      }
      OperationNode.WCF = new TBoldSQLWCFSize(OperationNode.Args[0].RelinquishQuery());
    }

    /// <summary>
    /// A size keeps the object mapper of the collection it counts.
    /// </summary>
    public override ClassPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
    {
      return OperationNode.Args[0].ObjectMapper;
    }
  }

  public class TBSS_SqlPassthrough : TBSS_Symbol
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      // The first argument gets a new query that this node shares; the second argument must be a
      // string literal, otherwise the as-cast yields null and reading StrValue throws
      // NullReferenceException.
      OperationNode.Args[0].NewQuery(__NameSpace);
      OperationNode.Query = OperationNode.Args[0].Query;
      OperationNode.WCF = new TBoldSQLWCFSqlPassthrough(OperationNode.Args[0].Query, (OperationNode.Args[1] as TBoldSqlStrLiteral).StrValue);
    }
  }

  public class TBSS_SqlPassthroughObjects : TBSS_Symbol
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      // The new query belongs to this node itself, and the object mapper resolved below comes from
      // the first argument.
      OperationNode.NewQuery(__NameSpace);
      OperationNode.WCF = new TBoldSQLWCFSqlPassthroughObjects(OperationNode.Query, (OperationNode.Args[1] as TBoldSqlStrLiteral).StrValue);
    }

    public override ClassPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
    {
      return OperationNode.Args[0].ObjectMapper;
    }
  }

  public class TBSS_isEmpty : TBSS_Symbol
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      // Produces NOT EXISTS over the argument's query and its main alias, so it holds when that
      // query finds no rows.
      TBoldSQLQuery theQuery = OperationNode.Args[0].RelinquishQuery();
      TBoldSqlWCF TempWCF = new TBoldSQLWCFExists(theQuery, theQuery.MainAlias);
      OperationNode.WCF = new TBoldSQLWCFUnaryPrefix(TempWCF, "NOT");
    }
  }

  public class TBSS_NotEmpty : TBSS_Symbol
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      TBoldSQLQuery theQuery = OperationNode.Args[0].RelinquishQuery();
      // EXISTS over the argument's query; the exact opposite of TBSS_isEmpty.
      OperationNode.WCF = new TBoldSQLWCFExists(theQuery, theQuery.MainAlias);
    }
  }

  public class TBSS_GroupFunctions : TBSS_Symbol
  {
    /// <summary>
    /// Needs an argument with a query whose WCF is a plain column reference; the function named by
    /// SqlName is applied to that column within the query, e.g. MAX for TBSS_Maxvalue. Any other
    /// shape throws EcoInternalErrorException.
    /// </summary>
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      if (OperationNode.Args[0].HasQuery)
      {
        // The WCF is taken before the query, and the query is taken only when the column check
        // passes.
        TBoldSqlWCF WCFNQ = OperationNode.Args[0].RelinquishWCF();
        if (WCFNQ is TBoldSQLWCFColumnRef)
        {
          OperationNode.WCF = new TBoldSQLWCFGroupFunctionWithColumn(OperationNode.Args[0].RelinquishQuery(),
            ((TBoldSQLWCFColumnRef)WCFNQ).ColumnRef, SqlName);
        }
        else
          throw new EcoInternalErrorException(string.Format("Argument to {0} has has no ColumnRef WCF", Name));
      }
      else
        throw new EcoInternalErrorException(string.Format("Argument to {0} has no Query", Name));
    }
  }

  /// <summary>
  /// Overrides no SqlName, so the function name comes from the inherited SqlName.
  /// </summary>
  public class TBSS_Sum : TBSS_GroupFunctions
  {
  }

  public class TBSS_Maxvalue : TBSS_GroupFunctions
  {
    public override string SqlName
    {
      get { return "MAX"; }
    }
  }

  public class TBSS_MinValue : TBSS_GroupFunctions
  {
    public override string SqlName
    {
      get { return "MIN"; }
    }
  }

  public class TBSS_Average : TBSS_GroupFunctions
  {
    public override string SqlName
    {
      get { return "AVG"; }
    }
  }

  public class TBSS_Iteration : TBSS_Symbol
  {
    /// <summary>
    /// Iterations keep the object mapper of their source collection, since they yield elements of
    /// it.
    /// </summary>
    public override ClassPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
    {
      return OperationNode.Args[0].ObjectMapper;
    }
  }

  public class TBSS_Select : TBSS_Iteration
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      // The cast throws InvalidCastException if the node is not an iteration; the loop variable's
      // query becomes the result and the body condition from the second argument is added to it.
      TBoldSqlIteration Iteration = (TBoldSqlIteration)OperationNode;
      Iteration.Query = Iteration.LoopVar.RelinquishQuery();
      Iteration.Query.AddWCF(OperationNode.Args[1].RelinquishWCF());
    }
  }

  public class TBSS_reject : TBSS_Iteration
  {
    public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
    {
      TBoldSqlIteration Iteration = (TBoldSqlIteration)OperationNode;
      Iteration.Query = Iteration.LoopVar.RelinquishQuery();
      // Same as select, but the body condition is negated, so rows that fail it are kept.
      Iteration.Query.AddWCF(new TBoldSQLWCFUnaryPrefix(OperationNode.Args[1].RelinquishWCF(), "NOT"));
    }
  }
}
