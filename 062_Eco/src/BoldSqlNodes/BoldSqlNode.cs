/*
 * Builds the node tree that turns OCL-style expressions into SQL queries, with one node class per
 * expression kind and a visitor that dispatches on them. Each node has a source position and can
 * hold a class persistence mapper, a query under construction, a where-clause fragment (WCF) and
 * its own list of table alias references. AliasReferenceForAlias is the core step: it adds an
 * alias to a query, joins it by key to an alias the node already uses, and adds discriminator
 * filters for the mapper's main alias. NewQuery needs ObjectMapper set first, because it
 * immediately selects the id columns and applies history-version filters. RelinquishQuery and
 * RelinquishWCF hand a node's result to the caller, while variable references, members and
 * iterations forward alias lookups to the node that owns the query.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using System.Collections;
using Eco.Persistence;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Impl;
using BoldSQLQuery;

namespace BoldSqlNodes
{
    /// <summary>
    /// Base node that owns the per-node SQL state; subclasses add expression data, and some
    /// redirect alias lookup, query access or WCF hand-over to another node.
    /// </summary>
    public class TBoldSqlNode
    {
        private int fPosition = 0;

        public int Position
        { get { return fPosition; } }

        /// <summary>
        /// Mapper of the class this node yields; AliasReferenceForAlias and the versioning code
        /// read its main alias, keys and time aliases.
        /// </summary>
        private ClassPersistenceMapper fObjectMapper = null;

        public virtual ClassPersistenceMapper ObjectMapper
        {
            get
            {
                // Debug.Assert only fires in debug builds, so a release build returns null here
                // when no mapper was set.
                Debug.Assert(fObjectMapper != null);
                return fObjectMapper;
            }
            set
            {
                fObjectMapper = value;
                // A null value passes, because HasObjectMapper is then false; a mapper with
                // abstract members raises InvalidOperationException.
                if (HasObjectMapper && ObjectMapper.HasAbstractMembers)
                    throw new System.InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "ChildMapped classes not supported: {0}", ObjectMapper.ExpressionName));
            }
        }

        /// <summary>
        /// Alias references this node has created or copied, in order; entry 0 is the anchor for
        /// TIMESTAMPSTART joins in AliasReferenceForAlias.
        /// </summary>
        private TBoldSqlAliasReferenceList fAliasReferences = null;

        /// <summary>
        /// Where-clause fragment already built for this node; RelinquishWCF returns it before
        /// falling back to the query.
        /// </summary>
        private TBoldSqlWCF fWCF = null;

        public TBoldSqlWCF WCF
        {
            get { return fWCF; }
            set { fWCF = value; }
        }

        /// <summary>
        /// Query this node owns; RelinquishWCF wraps it and sets this field back to null.
        /// </summary>
        private TBoldSQLQuery fQuery = null;

        public virtual TBoldSQLQuery Query
        {
            get
            {
                Debug.Assert(fQuery != null);
                return fQuery;
            }
            set
            {
                fQuery = value;
            }
        }

        public bool HasQuery
        { get { return fQuery != null; } }

        public bool HasObjectMapper
        { get { return fObjectMapper != null; } }

        public TBoldSqlNode(int Position)
        {
            fPosition = Position;
            fAliasReferences = new TBoldSqlAliasReferenceList();
        }
        public virtual void AcceptVisitor(TBoldSqlNodeVisitor V)
        { V.VisitTBoldSqlNode(this); }

        /// <summary>
        /// Looks up or creates the reference for the mapper's main alias in the given query,
        /// forcing the node's own list.
        /// </summary>
        public TBoldSQLAliasReference MainAliasRef(TBoldSQLQuery Query)
        {
            // A null argument falls back to the node's own query, so callers outside a subquery
            // can pass null.
            if (Query == null)
                Query = this.Query;
            Debug.Assert(Query != null);
            TBoldSQLAliasReference lAlias = AliasReferenceForAlias(ObjectMapper.MainAlias, Query, true);
            return lAlias;
        }
        /// <summary>
        /// Starts a fresh SELECT query for this node, built from the namespace's database config,
        /// and makes it retrieve the main id columns.
        /// </summary>
        public void NewQuery(TBoldSQLNameSpace __NameSpace)
        {
            Debug.Assert(ObjectMapper != null);
            // Calling this twice on one node trips the assert, because a node owns at most one
            // query.
            Debug.Assert(fQuery == null);

            fQuery = new TBoldSQLQuery(TBoldSQLQueryMode.qmSelect, __NameSpace.Database.Config, __NameSpace);
            // Must follow the assignment of fQuery, since EnsureRetrievalOfMainColumns reads
            // Query.
            EnsureRetrievalOfMainColumns();
        }

        /// <summary>
        /// Restricts the main alias to rows valid at the query's HistoryVersion, for versioned
        /// mappers that define both a start-time and a stop-time alias.
        /// </summary>
        public void HandleVersioningForMainAliasOfQuery()
        {
            if (ObjectMapper.Versioned && ObjectMapper.StartTimeAlias != null && ObjectMapper.StopTimeAlias != null)
            {
                TBoldSQLAliasReference aliasRef = MainAliasRef(Query);
                AliasDefinition mainAliasMainTable = aliasRef.AliasDefinition;
                AliasDefinition mainHistoryTable = ObjectMapper.StopTimeAlias; 
                // Returns early when this alias reference was already paired with the stop-time
                // alias, so the filter is not added twice.
                if (Query.IsAliasAlreadyHandledForVersioning(aliasRef, mainHistoryTable)) return;
                // Registers the main alias with no history table first; the pairing with the
                // history table is added below only when a separate history join is needed.
                Query.AliasRefsHandledForVersioning(aliasRef, null);
                TBoldSQLWCFInteger queryDateWCF = new TBoldSQLWCFInteger(Query.HistoryVersion);

                TBoldSQLWCFColumnRef stopTimeValueWCF;
                // A separate history alias is joined when start and stop times live in different
                // tables, or when the stop-time table is not the main alias's table.
                if ((ObjectMapper.StartTimeAlias.Table != ObjectMapper.StopTimeAlias.Table) || (mainAliasMainTable.Table != mainHistoryTable.Table))
                {
                    Query.AliasRefsHandledForVersioning(aliasRef, mainHistoryTable);
                    TBoldSQLAliasReference historyAliasRef = AliasReferenceForAlias(mainHistoryTable, Query, true);
                    stopTimeValueWCF = new TBoldSQLWCFColumnRef(historyAliasRef.GetColumnReference("TIMESTAMPSTOP"));
                    // Matches the history row to the main row by TIMESTAMPSTART, and then by key,
                    // so the stop time read comes from the same version.
                    Query.AddJoin(MainAliasRef(Query).GetColumnReference("TIMESTAMPSTART"),
                        historyAliasRef.GetColumnReference("TIMESTAMPSTART"), false);
                    Query.JoinStartAndStopOnKey(MainAliasRef(Query), historyAliasRef);
                }
                else
                {
                    stopTimeValueWCF = new TBoldSQLWCFColumnRef(MainAliasRef(Query).GetColumnReference("TIMESTAMPSTOP"));
                }

                // Only for a HistoryVersion equal to Int32.MaxValue is there a single equality
                // test, stop time = version; any other value takes the range test below.
                if (Query.HistoryVersion == Int32.MaxValue)
                    Query.AddWCF(new TBoldSQLWCFBinaryInfix(stopTimeValueWCF, queryDateWCF, "="));
                else
                {
                    TBoldSQLWCFColumnRef startTimeValueWCF =
                        new TBoldSQLWCFColumnRef(MainAliasRef(Query).GetColumnReference("TIMESTAMPSTART"));
                    // With HistoryVersion 7 the filter is TIMESTAMPSTART <= 7 AND TIMESTAMPSTOP >=
                    // 7, so a row valid from 5 to 9 matches and one from 8 to 9 does not.
                    TBoldSQLWCFBinaryInfix searchSuitableTimeExpr = new TBoldSQLWCFBinaryInfix
                        (
                        new TBoldSQLWCFBinaryInfix(startTimeValueWCF, queryDateWCF, "<="),
                        new TBoldSQLWCFBinaryInfix(stopTimeValueWCF, queryDateWCF, ">="),
                        "AND"
                        );
                    Query.AddWCF(searchSuitableTimeExpr);
                }
            }
        }

        /// <summary>
        /// Resets the query's select list to the id-key columns of the main alias and then adds the
        /// history-version filter.
        /// </summary>
        public void EnsureRetrievalOfMainColumns()
        {
            // Clears first, so calling this again never duplicates columns.
            Query.ClearColumnsToRetrieve();
            TBoldSQLAliasReference mainAliasRef = AliasReferenceForAlias(ObjectMapper.MainAlias, Query, true);
            KeyImplementation idKey = null;
            // Picks the first key, then replaces it with any key marked IsId; with keys [K1, Id1]
            // the result is Id1, and with several id keys the last one wins.
            foreach (KeyImplementation impl in mainAliasRef.AliasDefinition.Keys)
            {
                if (idKey == null || (impl.Key.IsId))
                {
                    idKey = impl;
                }
            }
            // Requires the main alias to define at least one key, since idKey is used without a
            // null check.
            for (int i = 0; i < idKey.KeyColumns.Count; i++)
            {
                Query.AddColumnToRetrieve(mainAliasRef.GetColumnReference(idKey.KeyColumns[i].Column.SqlName));
            }
            // Versioning runs after the columns are set, and HandleVersioningForMainAliasOfQuery's
            // own check keeps the filter from being added twice.
            HandleVersioningForMainAliasOfQuery(); 
        }

        /// <summary>
        /// Appends every reference of the other node as is, without the duplicate check that
        /// MergeAliasReferences applies.
        /// </summary>
        public void CopyAliasReferences(TBoldSqlNode node)
        {
            for (int i = 0; i < node.GetAliasReferences().Count; i++)
            {
                fAliasReferences.Add(node.GetAliasReferences()[i]);
            }
        }

        /// <summary>
        /// Adds the reference only when no existing entry has the same AliasDefinition, so the
        /// first reference for an alias is kept.
        /// </summary>
        public void MergeAliasReferences(TBoldSQLAliasReference aliasReference)
        {
            for (int i = 0; i < fAliasReferences.Count; i++)
            {
                if ((fAliasReferences[i].AliasDefinition == aliasReference.AliasDefinition))
                    return;
            }
            fAliasReferences.Add(aliasReference);
        }

        /// <summary>
        /// Reports whether the mapper's Aliases contain the given alias, comparing with == and
        /// stopping at the first match; an empty list gives false.
        /// </summary>
        public bool AliasReferenceForAlias_ObjectMapperContainsAlias(Eco.Persistence.Impl.ClassPersistenceMapper mapper, Eco.Persistence.ORMapping.AliasDefinition Alias)
        {
            IEnumerator lItr = mapper.Aliases.GetEnumerator();
            bool lFinished = false;
            while (!lFinished && lItr.MoveNext())
            {
                lFinished = ((AliasDefinition)lItr.Current) == Alias;
            }
            return lFinished;
        }

        /// <summary>
        /// Returns the reference for Alias in Query, creating and joining one when this node has
        /// none that the query also contains.
        /// </summary>
        public virtual TBoldSQLAliasReference AliasReferenceForAlias(AliasDefinition Alias, TBoldSQLQuery Query, bool ForceOwntable)
        {
            Debug.Assert(Alias != null);
            Debug.Assert(Query != null);
            Debug.Assert(ObjectMapper != null, String.Format(CultureInfo.CurrentCulture, "Node {0} has no ObjectMapper", GetType().Name));

            // An existing entry is reused only if it is also in this query, so references left
            // from another query are skipped and a new one is made.
            for (int i = 0; i < fAliasReferences.Count; i++)
            {
                if ((fAliasReferences[i].AliasDefinition == Alias) && Query.HasAliasReferenceInList(fAliasReferences[i]))
                    return fAliasReferences[i];
            }
            // The new reference is added to the query and to this node before any join is
            // searched, so it is the last entry in the list.
            TBoldSQLAliasReference lAliasReference = Query.AddAliasReference(Alias);
            fAliasReferences.Add(lAliasReference);
            TBoldSQLAliasReference lOtherAliasReference = null;
            // The first alias of a node needs no join; each later alias must join one step to an
            // earlier one.
            if (fAliasReferences.Count > 1)
            {
                TKeyJoinPair lKeyJoinPair = null;
                int j = 0;
                // The new reference was just added as the last entry, so the search stops before
                // it.
                while ((null == lKeyJoinPair) && (j < fAliasReferences.Count - 1))
                {
                    // With entries [A, B] and a new C, C is tried against A, then B; the first
                    // alias that yields a join key pair is used.
                    lKeyJoinPair = TKeyJoinPair.FindJoinKey(Alias, fAliasReferences[j].AliasDefinition);

                    if (lKeyJoinPair != null)
                    {
                        lOtherAliasReference = fAliasReferences[j];
                    }
                    j++;
                }

                // No one-step key join exists, so the error lists every alias name, including the
                // new one, for diagnosis.
                if (lKeyJoinPair == null)
                {
                    StringBuilder t = new StringBuilder();
                    for (int i = 0; i < fAliasReferences.Count; i++)
                    {
                        if (i > 0)
                            t.Append(", ");
                        t.Append(fAliasReferences[i].AliasDefinition.Name);
                    }
                    throw new System.InvalidOperationException(
                            String.Format(CultureInfo.CurrentCulture,
                               "Unable to find a (one step) join between alias {0} and [{1}]",
                               Alias.Name, t.ToString()));
                }
                else
                {
                    Debug.Assert(lOtherAliasReference != null, "OtherAliasReference no assigned");
                    // Joins column i of Key1 on the new alias to column i of Key2 on the matched
                    // alias, so both keys must list their columns in the same order.
                    for (int i = 0; i < lKeyJoinPair.Key1.KeyColumns.Count; i++)
                    {
                        Query.AddJoin(
                                        lAliasReference.GetColumnReference(lKeyJoinPair.Key1.KeyColumns[i].Column.SqlName),
                                        lOtherAliasReference.GetColumnReference(lKeyJoinPair.Key2.KeyColumns[i].Column.SqlName),
                                        false);
                    }
                    // When the anchor alias and the new alias both have a start-time column, their
                    // TIMESTAMPSTART values are joined so both tables refer to the same version.
                    if ((fAliasReferences[0].AliasDefinition.StartTimeColumn != null) &&
                        (lAliasReference.AliasDefinition.StartTimeColumn != null))
                        Query.AddJoin(fAliasReferences[0].GetColumnReference("TIMESTAMPSTART"), lAliasReference.GetColumnReference("TIMESTAMPSTART"), false);
                }
            }

            // The main alias gets a discriminator filter so the query only returns rows of this
            // class and its subclasses.
            if (Alias == ObjectMapper.MainAlias)
            {

                if (ObjectMapper.ExtentRequiresDiscriminator)
                {
                    foreach (DiscriminatorImplementation impl in ObjectMapper.MainAlias.Discriminators)
                    {

                        // The id list is built with the database config of the node's own Query,
                        // not the Query argument.
                        string SubClassesId = ObjectMapper.SubClassesId(impl.Discriminator, this.Query.SQLDatabaseConfig);
                        // An empty id list adds no filter; otherwise the clause has the form
                        // discriminatorColumn IN (ids).
                        if (!string.IsNullOrEmpty(SubClassesId))
                        {
                            TBoldSQLWCFGenericExpression expr = new TBoldSQLWCFGenericExpression("(" + SubClassesId + ")");
                            TBoldSQLColumnReference discriminatorColumnReference = lAliasReference.GetColumnReference(impl.ColumnRef.Column.SqlName);
                            TBoldSQLWCFColumnRef yy = new TBoldSQLWCFColumnRef(discriminatorColumnReference);
                            TBoldSQLWCFBinaryInfix val = new TBoldSQLWCFBinaryInfix(yy, expr, "IN");

                            Query.AddWCF(val);
                        }
                    }
                }
            }
            return lAliasReference;
        }

        /// <summary>
        /// Returns the node's query as is, asserting it exists; unlike RelinquishWCF it leaves the
        /// node holding it.
        /// </summary>
        public virtual TBoldSQLQuery RelinquishQuery()
        {
            Debug.Assert(fQuery != null);
            TBoldSQLQuery lQuery = fQuery;
            return lQuery;
        }

        /// <summary>
        /// Hands this node's result over as a WCF: a stored WCF first, then its query as a
        /// subquery, otherwise null.
        /// </summary>
        public virtual TBoldSqlWCF RelinquishWCF()
        {
            TBoldSqlWCF lWCF;
            if (fWCF != null)
            {
                lWCF = fWCF;
            }
            else if (fQuery != null)
            {
                TBoldSQLAliasReference aliasReference = fQuery.MainAlias;
                // A subquery used as a value must select only the id columns, so the select list
                // is replaced by the main alias's id key.
                fQuery.ClearColumnsToRetrieve();
                if (aliasReference.AliasDefinition.HasIdKey)
                {
                    for (int i = 0; i < aliasReference.AliasDefinition.IdKey.KeyColumns.Count; i++)
                    {
                        fQuery.AddColumnToRetrieve(aliasReference.GetColumnReference(aliasReference.AliasDefinition.IdKey.KeyColumns[i].Column.SqlName));
                    }
                }
                else
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "Alias {0} has no id-key. Required for this operation", aliasReference.AliasName));
                }

                lWCF = new TBoldSQLWCFWithQuery(fQuery);
                // The query now belongs to the returned WCF, so the node drops it and HasQuery
                // becomes false.
                fQuery = null;
            }
            else
            {
                lWCF = null;
            }
            return lWCF;
        }

        /// <summary>
        /// Returns the node's own list, not a copy, so callers that add to it change this node's
        /// references.
        /// </summary>
        internal virtual TBoldSqlAliasReferenceList GetAliasReferences()
        {
            TBoldSqlAliasReferenceList list = fAliasReferences;
            return list;
        }
    }

    /// <summary>
    /// Node for a type name, holding its name and an index fixed by the caller.
    /// </summary>
    public class TBoldSqlTypeNode : TBoldSqlNode
    {
        private string fTypeName = string.Empty;

        public string TypeName
        { get { return fTypeName; } }

        private int fTopSortedIndex = 0;

        public int TopSortedIndex
        { get { return fTopSortedIndex; } }

        public TBoldSqlTypeNode(int Position, string TypeName, int TopSortedIndex)
            : base(Position)
        {
            fTypeName = TypeName;
            fTopSortedIndex = TopSortedIndex;
        }

        /// <summary>
        /// Visits run from base to derived, so a visitor first gets VisitTBoldSqlNode and then
        /// VisitTBoldSqlTypeNode for the same node.
        /// </summary>
        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlTypeNode(this);
        }
    }

    /// <summary>
    /// Node that wraps a single child expression, the one coerced to a list.
    /// </summary>
    public class TBoldSqlListCoercion : TBoldSqlNode
    {
        private TBoldSqlNode fChild = null;

        public TBoldSqlNode Child
        { get { return fChild; } }

        public TBoldSqlListCoercion(int Position, TBoldSqlNode Child) :
        base(Position)
        {
            fChild = Child;
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlListCoercion(this);
        }
    }
    /// <summary>
    /// Node for a named operation with its argument list and an optional symbol that can build its
    /// SQL.
    /// </summary>
    public class TBoldSqlOperation : TBoldSqlNode
    {
        private TBoldSqlNodeList fArgs = null;

        public TBoldSqlNodeList Args
        { get { return fArgs; } }

        private string fOperationName = String.Empty;

        public string OperationName
        { get { return fOperationName; } }

        /// <summary>
        /// Symbol that BuildWCFOrQuery and ResolveObjectMapper are called on; it stays null until
        /// assigned.
        /// </summary>
        private TBoldSqlSymbol fSymbol = null;

        public TBoldSqlSymbol Symbol
        {
            get
            {
                return fSymbol;
            }
            set
            {
                fSymbol = value;
            }
        }

        /// <summary>
        /// True for operations whose nested uses can be flattened, set once in the constructor.
        /// </summary>
        private bool fIsAssociative = false;

        public bool IsAssociative
        {
            get { return fIsAssociative; }
        }

        /// <summary>
        /// Flag set from outside and only stored here.
        /// </summary>
        private bool fParentIsSameOperation = false;

        public bool ParentIsSameOperation
        {
            get { return fParentIsSameOperation; }
            set { fParentIsSameOperation = value; }
        }

        public TBoldSqlOperation(int Position, String OperationName) :
        base(Position)
        {
            fOperationName = OperationName;
            fArgs = new TBoldSqlNodeList();
            // Exact, case-sensitive comparison: "+", "*", "or" and "and" are associative, while
            // "-", "OR" or "/" are not.
            if ((OperationName == "+")
                || (OperationName == "*")
                || (OperationName == "or")
                || (OperationName == "and"))
            {
                fIsAssociative = true;
            }
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlOperation(this);
        }
    }

    /// <summary>
    /// Operation that loops over a collection with a bound loop variable.
    /// </summary>
    public class TBoldSqlIteration : TBoldSqlOperation
    {
        private TBoldSqlVariableBinding fLoopVar = null;

        public TBoldSqlVariableBinding LoopVar
        { get { return fLoopVar; } }

        public TBoldSqlIteration(int Position, String OperationName, TBoldSqlVariableBinding LoopVar) :
        base(Position, OperationName)
        {
            fLoopVar = LoopVar;
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            // The visitor receives VisitTBoldSqlNode, then VisitTBoldSqlOperation, then
            // VisitTBoldSqlIteration, because each level calls its base first.
            V.VisitTBoldSqlIteration(this);
        }

        public override TBoldSQLAliasReference AliasReferenceForAlias(AliasDefinition Alias,
                                                                      TBoldSQLQuery Query,
                                                                      bool ForceOwntable)
        {
            // Alias lookups go to the loop variable, so aliases land in the binding's list rather
            // than this node's.
            TBoldSQLAliasReference lAliasReference = LoopVar.AliasReferenceForAlias(Alias, Query, ForceOwntable);

            return lAliasReference;
        }
    }

    /// <summary>
    /// Node for a member access, holding the member's name and index, the node it is read from,
    /// qualifier nodes and a boolean flag.
    /// </summary>
    public class TBoldSqlMember : TBoldSqlNode
    {
        private int fMemberIndex = 0;

        public TBoldSqlNode MemberOf
        { get { return fmemberOf; } }

        private string fMemberName = string.Empty;

        public string MemberName
        { get { return fMemberName; } }

        public int MemberIndex
        {
            get { return fMemberIndex; }
        }

        private TBoldSqlNode fmemberOf = null;
        private TBoldSqlNodeList fQualifier = null;

        public TBoldSqlNodeList Qualifier
        { get { return fQualifier; } }

        private TBoldMemberPersistenceMapper fMemberMapper = null;

        public TBoldMemberPersistenceMapper MemberMapper
        {
            get { return fMemberMapper; }
            set { fMemberMapper = value; }
        }

        private bool fIsBoolean = false;

        public bool IsBoolean
        { get { return fIsBoolean; } }

        public TBoldSqlMember(int Position,
                        String memberName,
                        int MemberIndex,
                        TBoldSqlNode MemberOf,
                        bool IsBoolean) :
        base(Position)
        {
            fMemberName = memberName;
            fMemberIndex = MemberIndex;
            fmemberOf = MemberOf;
            fQualifier = new TBoldSqlNodeList();
            fIsBoolean = IsBoolean;
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlMember(this);
        }

        /// <summary>
        /// True only when the member is read from a reference to a loop variable, whose query
        /// encloses this one.
        /// </summary>
        public bool QueryOfMemberOfIsEnclosing()
        {
            bool lQueryOfMemberOfIsEnclosing = ((MemberOf is TBoldSqlVariableReference)
                                                  && ((TBoldSqlVariableReference)MemberOf).VariableBinding.IsLoopVar);
            return lQueryOfMemberOfIsEnclosing;
        }

        public override TBoldSQLAliasReference AliasReferenceForAlias(AliasDefinition Alias,
                                                                       TBoldSQLQuery Query,
                                                                       bool ForceOwntable)
        {
            TBoldSQLAliasReference lAliasReference;
            // Reading from a variable reference reuses the variable's aliases unless ForceOwntable
            // asks for this node's own list.
            if (MemberOf is TBoldSqlVariableReference && !ForceOwntable)
            {
                lAliasReference = MemberOf.AliasReferenceForAlias(Alias, Query, ForceOwntable);
            }
            else
            {
                lAliasReference = base.AliasReferenceForAlias(Alias, Query, ForceOwntable);
            }
            return lAliasReference;
        }
    }

    /// <summary>
    /// Node that declares a named variable, either external, with a value supplied from outside, or
    /// the loop variable of an iteration.
    /// </summary>
    public class TBoldSqlVariableBinding : TBoldSqlNode
    {
        private string fName = string.Empty;

        public string Name
        { get { return fName; } }

        private bool fIsExternal = false;

        private int fClassId = 0;

        public int ClassId
        { get { return fClassId; } }

        /// <summary>
        /// Value of an external variable; TBoldSQLWCFVariable copies it into the query parameter
        /// each time the SQL text is built.
        /// </summary>
        private object fExternalVarValue = null;

        public object ExternalVarvalue
        {
            get { return fExternalVarValue; }
            set
            {
                fExternalVarValue = value;
            }
        }

        /// <summary>
        /// Set for iteration variables; RelinquishWCF on a reference then reads the binding's first
        /// retrieved column.
        /// </summary>
        private bool fIsLoopVar = false;

        public bool IsLoopVar
        {
            get { return fIsLoopVar; }
            set { fIsLoopVar = value; }
        }

        public bool IsExternal
        {
            get { return fIsExternal; }
            set { fIsExternal = value; }
        }

        /// <summary>
        /// Counts uses of the binding, raised by AddRef only.
        /// </summary>
        private int fRefCount = 0;

        public int RefCount
        {
            get { return fRefCount; }
        }

        public TBoldSqlVariableBinding(int Position, String Name, int classId) :
        base(Position)
        {
            fName = Name;
            fClassId = classId;
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlVariableBinding(this);
        }

        public void AddRef()
        {
            fRefCount++;
        }

        /// <summary>
        /// Renames the binding; parameter names built afterwards use the new name.
        /// </summary>
        internal void UpdateName(string v)
        {
            fName = v;
        }
    }

    /// <summary>
    /// Node for a use of a variable; mapper, query, aliases and alias lookups all come from its
    /// binding.
    /// </summary>
    public class TBoldSqlVariableReference : TBoldSqlNode
    {
        private TBoldSqlVariableBinding fVariableBinding = null;

        public TBoldSqlVariableBinding VariableBinding
        { get { return fVariableBinding; } }

        /// <summary>
        /// Use number of this reference, set by the caller; above 1 it becomes a suffix of the SQL
        /// parameter name.
        /// </summary>
        private int fRefCount = 0;

        public int RefCount
        {
            get { return fRefCount; }
            set { fRefCount = value; }
        }

        /// <summary>
        /// Forwards to the binding, so the reference always reports the binding's mapper.
        /// </summary>
        public override ClassPersistenceMapper ObjectMapper
        {
            get
            {
                ClassPersistenceMapper mapper = VariableBinding.ObjectMapper;
                return mapper;
            }

            set
            {
                // Mapper and query belong to the binding, so assigning them through a reference
                // throws.
                throw new Eco.Exceptions.EcoInternalErrorException("Can not set Objectmapper in a variablereference");
            }
        }

        public override BoldSQLQuery.TBoldSQLQuery Query
        {
            get
            {
                TBoldSQLQuery Result = VariableBinding.Query;
                return Result;
            }

            set
            {
                throw new Eco.Exceptions.EcoInternalErrorException("Can not set Query in a variablereference, try relinquish");
            }
        }

        public TBoldSqlVariableReference(int Position,
                                  TBoldSqlVariableBinding VariableBinding) :
        base(Position)
        {
            fVariableBinding = VariableBinding;
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlVariableReference(this);
        }

        /// <summary>
        /// Converts the variable into a WCF according to the binding's kind; a binding that is
        /// neither loop nor external throws.
        /// </summary>
        public override BoldSQLQuery.TBoldSqlWCF RelinquishWCF()
        {
            TBoldSqlWCF lWCF;
            if (VariableBinding.IsLoopVar)
            {
                // A loop variable is referenced through the first retrieved column of the
                // binding's query, which is its id column.
                lWCF = new TBoldSQLWCFColumnRef(VariableBinding.Query.GetColumnToRetrieve(0));
            }
            else if (VariableBinding.IsExternal)
            {
                if (WCF != null)
                {
                    // An external variable prefers a WCF already set on this reference, then the
                    // binding's query as a subquery, then a query parameter.
                    lWCF = WCF;
                }
                else if (VariableBinding.HasQuery)
                {
                    lWCF = new TBoldSQLWCFWithQuery(VariableBinding.Query);
                }
                else
                {
                    lWCF = new TBoldSQLWCFVariable(VariableBinding, this);
                }

            }
            else
            {
                throw new Eco.Exceptions.EcoInternalErrorException("Unknown state of ocl variable: " + VariableBinding.Name);
            }
            return lWCF;
        }

        public override BoldSQLQuery.TBoldSQLQuery RelinquishQuery()
        {
            TBoldSQLQuery lQuery = VariableBinding.RelinquishQuery();
            return lQuery;
        }

        public override TBoldSQLAliasReference AliasReferenceForAlias(AliasDefinition Alias,
                                                                      TBoldSQLQuery Query,
                                                                      bool ForceOwntable)
        {
            TBoldSQLAliasReference lAliasReference = VariableBinding.AliasReferenceForAlias(Alias, Query, ForceOwntable);

            return lAliasReference;
        }

        public bool IsExternalVariable()
        {
            bool lIsExternalVariable = ((VariableBinding != null) && VariableBinding.IsExternal);
            return lIsExternalVariable;
        }

        /// <summary>
        /// Returns the binding's list, so CopyAliasReferences from a reference copies the binding's
        /// aliases.
        /// </summary>
        internal override TBoldSqlAliasReferenceList GetAliasReferences()
        {
            TBoldSqlAliasReferenceList lList = fVariableBinding.GetAliasReferences();
            return lList;
        }
    }

    /// <summary>
    /// Common base of the literal nodes; it adds only the literal visit step.
    /// </summary>
    public class TBoldSqlLiteral : TBoldSqlNode
    {
        public TBoldSqlLiteral(int Position) :
        base(Position)
        { }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlLiteral(this);
        }
    }

    public class TBoldSqlStrLiteral : TBoldSqlLiteral
    {
        private string fStrValue = string.Empty;

        public string StrValue
        { get { return fStrValue; } }

        public TBoldSqlStrLiteral(int Position,
                           String StrValue) :
        base(Position)
        {
            fStrValue = StrValue;
        }

        /// <summary>
        /// Calls only VisitTBoldSqlStrLiteral, so for string literals visitors do not receive
        /// VisitTBoldSqlNode or VisitTBoldSqlLiteral.
        /// </summary>
        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            V.VisitTBoldSqlStrLiteral(this);
        }
    }

    public class TBoldSqlDateLiteral : TBoldSqlLiteral
    {
        private DateTime fDateValue;

        public DateTime DateValue
        { get { return fDateValue; } }


        public TBoldSqlDateLiteral(int Position,
                                   DateTime DateValue) :
        base(Position)
        {
            fDateValue = DateValue;
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlDateLiteral(this);
        }
    }

    public class TBoldSqlTimeLiteral : TBoldSqlLiteral
    {
        private TimeSpan fTimeValue;

        public TimeSpan TimeValue
        { get { return fTimeValue; } }

        public TBoldSqlTimeLiteral(int Position,
                                   TimeSpan TimeValue) :
        base(Position)
        {
            fTimeValue = TimeValue;
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlTimeLiteral(this);
        }
    }
    public class TBoldSqlFloatLiteral : TBoldSqlLiteral
    {
        private double fFloatValue = 0;

        public double FloatValue
        { get { return fFloatValue; } }

        public TBoldSqlFloatLiteral(int Position,
                                    double FloatValue) :
        base(Position)
        {
            fFloatValue = FloatValue;
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlFloatLiteral(this);
        }
    }

    public class TBoldSqlIntLiteral : TBoldSqlLiteral
    {
        private int fIntValue = 0;

        public int IntValue
        { get { return fIntValue; } }

        public TBoldSqlIntLiteral(int Position,
                           int IntValue) :
        base(Position)
        {
            fIntValue = IntValue;
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlIntLiteral(this);
        }
    }

    /// <summary>
    /// Integer-valued literal for an enumeration; unlike TBoldSqlIntLiteral its value can be
    /// changed after construction.
    /// </summary>
    public class TBoldSqlEnumLiteral : TBoldSqlLiteral
    {
        private int fIntValue = 0;

        public int Intvalue
        {
            get { return fIntValue; }
            set { fIntValue = value; }
        }

        public TBoldSqlEnumLiteral(int Position,
                           int IntValue) :
        base(Position)
        {
            fIntValue = IntValue;
        }

        public override void AcceptVisitor(TBoldSqlNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldSqlEnumLiteral(this);
        }
    }

    /// <summary>
    /// ArrayList of nodes with a typed indexer and Add.
    /// </summary>
    public class TBoldSqlNodeList : ArrayList
    {
        /// <summary>
        /// The typed members hide those of ArrayList, so through an ArrayList reference any object
        /// can be added and this indexer's cast then throws.
        /// </summary>
        public new TBoldSqlNode this[int index]
        {
            get
            {
                TBoldSqlNode lItem = (TBoldSqlNode)base[index];
                return lItem;
            }
            set
            {
                base[index] = value;
            }
        }

        public new int Add(TBoldSqlNode Item)
        {
            int lResult = base.Add(Item);
            return lResult;
        }

        /// <summary>
        /// Sends the visitor to each node in index order.
        /// </summary>
        public virtual void TraverseList(TBoldSqlNodeVisitor V)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].AcceptVisitor(V);
            }
        }
    }
    /// <summary>
    /// Base for operation symbols; subclasses supply the name and the SQL building.
    /// </summary>
    public abstract class TBoldSqlSymbol
    {
        public virtual String Name
        {
            get
            {
                string asName = String.Empty;
                return asName;
            }
        }
        /// <summary>
        /// Defaults to Name, which is empty unless overridden.
        /// </summary>
        public virtual String SqlName
        { get { return Name; } }

        public virtual void BuildWCFOrQuery(TBoldSqlOperation OperationNode,
                                            TBoldSQLNameSpace __NameSpace)
        {
            // Symbols that cannot produce SQL throw here unless they override this.
            throw new Eco.Exceptions.EcoInternalErrorException(String.Format("{0} can not build WCFs or Queries...", Name));
        }

        /// <summary>
        /// Returning null leaves the operation without a mapper from its symbol.
        /// </summary>
        public virtual ClassPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
        {
            ClassPersistenceMapper lObjectMapper = null;
            return lObjectMapper;
        }
    }

    /// <summary>
    /// Visitor whose methods all do nothing; subclasses override only the node kinds they handle.
    /// </summary>
    public class TBoldSqlNodeVisitor
    {
        public virtual void VisitTBoldSqlEnumLiteral(TBoldSqlEnumLiteral N)
        { ; }

        public virtual void VisitTBoldSqlIntLiteral(TBoldSqlIntLiteral N)
        { ; }

        public virtual void VisitTBoldSqlIteration(TBoldSqlIteration N)
        { ; }

        public virtual void VisitTBoldSqlListCoercion(TBoldSqlListCoercion N)
        { ; }

        public virtual void VisitTBoldSqlLiteral(TBoldSqlLiteral N)
        { ; }

        public virtual void VisitTBoldSqlMember(TBoldSqlMember N)
        { ; }

        public virtual void VisitTBoldSqlNode(TBoldSqlNode N)
        { ; }

        public virtual void VisitTBoldSqlFloatLiteral(TBoldSqlFloatLiteral N)
        { ; }

        public virtual void VisitTBoldSqlOperation(TBoldSqlOperation N)
        { ; }

        public virtual void VisitTBoldSqlStrLiteral(TBoldSqlStrLiteral N)
        { ; }

        public virtual void VisitTBoldSqlTypeNode(TBoldSqlTypeNode N)
        { ; }

        public virtual void VisitTBoldSqlVariableBinding(TBoldSqlVariableBinding N)
        { ; }

        public virtual void VisitTBoldSqlVariableReference(TBoldSqlVariableReference N)
        { ; }

        public virtual void VisitTBoldSqlDateLiteral(TBoldSqlDateLiteral N)
        { ; }
        public virtual void VisitTBoldSqlTimeLiteral(TBoldSqlTimeLiteral N)
        { ; }
    }
}
