/*
 * Walks a tree of query nodes and gives each node a SQL condition fragment (WCF), a query, or
 * both. Literal nodes become typed value fragments. A member node first visits the node it belongs
 * to. An attribute member then becomes a column reference, possibly wrapped in a boolean
 * comparison or an EXISTS subquery. A link member extends a query with key-column joins, either
 * directly or through a link-class table. For versioned classes, joins to a stop-time alias and a
 * history-version filter are added as well. Queries and fragments pass from child to parent
 * through RelinquishQuery and RelinquishWCF, so each child is visited before its parent reads from
 * it. Operations and iterations leave final assembly to their symbol's BuildWCFOrQuery.
 */
using System;
using BoldSQLQuery;
using Eco.Persistence;
using Eco.Persistence.Impl;
using Eco.Persistence.ORMapping;
using System.Diagnostics;
using BoldSqlNodes;
using Eco.Persistence.Configuration;
using Eco.Exceptions;


namespace BoldSqlQueryGenerator{
	public class TBoldSqlQueryGenerator : TBoldSqlNodeVisitor{
		/// <summary>
		/// The namespace is passed on to symbols and to NewQuery. The config supplies the
		/// database's boolean true literal.
		/// </summary>
		public TBoldSqlQueryGenerator(TBoldSQLNameSpace __NameSpace, SqlDatabaseConfig Config) : base(){
			fNameSpace = __NameSpace;
			fConfig = Config;
		}

		public override void VisitTBoldSqlEnumLiteral(TBoldSqlEnumLiteral N) {
			N.WCF = new TBoldSQLWCFInteger(N.Intvalue);
		}

		public override void VisitTBoldSqlFloatLiteral(TBoldSqlFloatLiteral N) {
			N.WCF = new TBoldSQLWCFFloat(N.FloatValue);
		}

		public override void VisitTBoldSqlIntLiteral(TBoldSqlIntLiteral N) {
			N.WCF = new TBoldSQLWCFInteger(N.IntValue);
		}
		/// <summary>
		/// The order is needed. The collection argument is visited first, and the loop variable
		/// then takes over its query, fragment and aliases. Only after that are the remaining
		/// arguments visited, so any of them that refer to the loop variable see the collection's
		/// query.
		/// </summary>
		public override void VisitTBoldSqlIteration(TBoldSqlIteration N){
			N.Args[0].AcceptVisitor(this);
			N.LoopVar.AcceptVisitor(this);
			N.LoopVar.Query = N.Args[0].RelinquishQuery();
			N.LoopVar.WCF = N.Args[0].RelinquishWCF();
			N.LoopVar.CopyAliasReferences(N.Args[0]);
			for (int i = 1; i < N.Args.Count; i++) 
				N.Args[i].AcceptVisitor(this);
			N.CopyAliasReferences(N.LoopVar);
			N.Symbol.BuildWCFOrQuery(N, fNameSpace);
		}

		/// <summary>
		/// A coercion adds nothing of its own; it takes over the child's query, fragment, mapper
		/// and aliases as they are.
		/// </summary>
		public override void VisitTBoldSqlListCoercion(TBoldSqlListCoercion N){
			N.Child.AcceptVisitor(this);
			N.Query = N.Child.RelinquishQuery();
			N.WCF = N.Child.RelinquishWCF();
			N.ObjectMapper = N.Child.ObjectMapper;
			N.CopyAliasReferences(N.Child);
		}

		public override void VisitTBoldSqlLiteral(TBoldSqlLiteral N){
		}

		void HandleRelation(BoldSqlNodes.TBoldSqlMember N){
			// When the owner's query is the enclosing one, this member starts a new query;
			// otherwise it takes over the owner's query and extends it.
			if (N.QueryOfMemberOfIsEnclosing())
				N.NewQuery(fNameSpace);
			else 
				N.Query = N.MemberOf.RelinquishQuery();
			N.EnsureRetrievalOfMainColumns();
			// An embedded single link keeps its key columns in the owner's alias. Each of them is
			// joined, position by position, to the key column of the target's main alias. A
			// two-column key, for example, adds two equality joins.
			if (N.MemberMapper is TBoldEmbeddedSingleLinkDefaultMapper){
				TBoldEmbeddedSingleLinkDefaultMapper EmbeddingMapper = (TBoldEmbeddedSingleLinkDefaultMapper)N.MemberMapper;
				TBoldSQLAliasReference EmbeddingAliasRef = N.MemberOf.AliasReferenceForAlias(N.MemberMapper.Alias, N.MemberOf.Query, true);
				TBoldSQLAliasReference ObjectMapperAliasRef = N.MainAliasRef(null);
				ColumnReferenceCollection columnReferences = EmbeddingMapper.ColumnReferences; 
				KeyImplementation ObjectKey = ObjectMapperAliasRef.AliasDefinition.Keys[EmbeddingMapper.Key.Name]; 
				for (int i = 0; i < EmbeddingMapper.Key.KeyColumnCount; i++)
					N.Query.AddJoin(EmbeddingAliasRef.GetColumnReference(columnReferences[i].Column.SqlName),
						ObjectMapperAliasRef.GetColumnReference(ObjectKey.KeyColumns[i].Column.SqlName), false);

				CheckVersioning(N, N.ObjectMapper, ObjectMapperAliasRef);
			}
			else if (N.MemberMapper is TBoldNonEmbeddedLinkDefaultMapper){
				TBoldNonEmbeddedLinkDefaultMapper currLinkMapper = (TBoldNonEmbeddedLinkDefaultMapper)N.MemberMapper;
				// An indirect link goes from the owner to the link-class table and from there to
				// the target. Each leg is joined on its own key columns, and each of the three
				// aliases gets its versioning filter.
				if (currLinkMapper.IsIndirect){ // Handle indirect, M:M link
					// We should join the "link class" 
					TBoldEmbeddedSingleLinkDefaultMapper EmbeddingMapper = currLinkMapper.EmbeddingMapper();
					TBoldSQLAliasReference LinkClassAliasRef = N.Query.AddAliasReference(currLinkMapper.LinkClassObjectMapper.MainAlias);
					// of member over is embedded (owning)
					ColumnReferenceCollection columnReferences = EmbeddingMapper.ColumnReferences; 
					TBoldSQLAliasReference MemberOverAliasRef = N.MemberOf.MainAliasRef(N.Query);
					KeyImplementation OwningKey = MemberOverAliasRef.AliasDefinition.Keys[EmbeddingMapper.Key.Name]; 
					for (int i = 0; i < EmbeddingMapper.Key.KeyColumnCount; i++)
						N.Query.AddJoin(LinkClassAliasRef.GetColumnReference(columnReferences[i].Column.SqlName), 
							MemberOverAliasRef.GetColumnReference(OwningKey.KeyColumns[i].Column.SqlName), false);

					CheckVersioningLinkClass(N, currLinkMapper.LinkClassObjectMapper, LinkClassAliasRef);
					CheckVersioning(N, N.MemberOf.ObjectMapper, MemberOverAliasRef);	

					// and then also join to the object
					EmbeddingMapper = currLinkMapper.RemoteInnerLinkMapper;
					columnReferences = EmbeddingMapper.ColumnReferences; 
					TBoldSQLAliasReference ObjectMapperAliasRef = N.MainAliasRef(null);
					OwningKey = ObjectMapperAliasRef.AliasDefinition.Keys[EmbeddingMapper.Key.Name]; 
					for (int i = 0; i < EmbeddingMapper.Key.KeyColumnCount; i++)
						N.Query.AddJoin(LinkClassAliasRef.GetColumnReference(columnReferences[i].Column.SqlName), 
							ObjectMapperAliasRef.GetColumnReference(OwningKey.KeyColumns[i].Column.SqlName), false);

					CheckVersioning(N, N.ObjectMapper, ObjectMapperAliasRef);
				}
				else { // this link is not indirect, so we join the object to the owning
					// A direct link keeps its key columns on the target's alias, which are joined
					// to the owner's key columns. Both ends are then version-filtered.
					TBoldEmbeddedSingleLinkDefaultMapper EmbeddingMapper = currLinkMapper.EmbeddingMapper();
					TBoldSQLAliasReference ObjectMapperAliasRef = N.MainAliasRef(null);
					// of member over is embedded (owning)
					ColumnReferenceCollection columnReferences = EmbeddingMapper.ColumnReferences; 
					TBoldSQLAliasReference MemberOverAliasRef = N.MemberOf.MainAliasRef(N.Query);
					KeyImplementation OwningKey = MemberOverAliasRef.AliasDefinition.Keys[EmbeddingMapper.Key.Name]; 
					for (int i = 0; i < EmbeddingMapper.Key.KeyColumnCount; i++)
						N.Query.AddJoin(ObjectMapperAliasRef.GetColumnReference(columnReferences[i].Column.SqlName), 
							MemberOverAliasRef.GetColumnReference(OwningKey.KeyColumns[i].Column.SqlName), false);
					CheckVersioning(N, N.ObjectMapper, ObjectMapperAliasRef);
					CheckVersioning(N, N.MemberOf.ObjectMapper, MemberOverAliasRef);			
				}
			}
		}

		/// <summary>
		/// Joins the link-class alias to a stop-time alias on every id-key column plus
		/// TIMESTAMPSTART, then adds the history filter. Unlike CheckVersioning, it does not ask
		/// whether the alias was already handled, and it always adds a new start-time alias.
		/// </summary>
		void CheckVersioningLinkClass(BoldSqlNodes.TBoldSqlMember N, ClassPersistenceMapper ObjectMapper, TBoldSQLAliasReference mainAliasRefForLinkClass){
			if (ObjectMapper.Versioned){
				// When the alias already is the stop-time table no join is needed; the filter is
				// applied on that alias directly.
				if (mainAliasRefForLinkClass.AliasDefinition == ObjectMapper.StopTimeAlias) {
					CheckVersioning(N, ObjectMapper, mainAliasRefForLinkClass);
					return;
				}

				TBoldSQLAliasReference StopTimeAliasRef = N.Query.AddAliasReference(ObjectMapper.StopTimeAlias);
				for (int i=0; i < mainAliasRefForLinkClass.AliasDefinition.IdKey.KeyColumns.Count;++i){
					N.Query.AddJoin(mainAliasRefForLinkClass.GetColumnReference(mainAliasRefForLinkClass.AliasDefinition.IdKey.KeyColumns[i].Column.SqlName),
						StopTimeAliasRef.GetColumnReference(StopTimeAliasRef.AliasDefinition.IdKey.KeyColumns[i].Column.SqlName), false);
				}
				N.Query.AddJoin(mainAliasRefForLinkClass.GetColumnReference("TIMESTAMPSTART"), 
					StopTimeAliasRef.GetColumnReference("TIMESTAMPSTART"), false);

				TBoldSQLWCFInteger HistoryVersion = new TBoldSQLWCFInteger(N.Query.HistoryVersion);
				TBoldSQLWCFColumnRef StopTimeRef = new TBoldSQLWCFColumnRef(StopTimeAliasRef.GetColumnReference("TIMESTAMPSTOP"));
				// A HistoryVersion equal to Int32.MaxValue keeps only rows whose TIMESTAMPSTOP
				// equals that same value. For any other version v, a row is kept when start <= v
				// and stop >= v. With v = 5, a row with start 3 and stop 7 passes, while one with
				// start 6 does not.
				if (N.Query.HistoryVersion == Int32.MaxValue) {
					N.Query.AddWCF(new TBoldSQLWCFBinaryInfix(StopTimeRef, HistoryVersion, "="));
				}
				else {
					TBoldSQLWCFColumnRef StartTimeRef = new TBoldSQLWCFColumnRef(N.Query
						.AddAliasReference(ObjectMapper.StartTimeAlias)
						.GetColumnReference("TIMESTAMPSTART"));
					TBoldSQLWCFBinaryInfix Where = new TBoldSQLWCFBinaryInfix(
						new TBoldSQLWCFBinaryInfix(StartTimeRef, HistoryVersion, "<="),
						new TBoldSQLWCFBinaryInfix(StopTimeRef, HistoryVersion, ">="), "AND");
					N.Query.AddWCF(Where);
				}
			}
		}

		/// <summary>
		/// Does nothing for unversioned classes. The query's IsAliasAlreadyHandledForVersioning
		/// check returns early, so repeated calls for one alias add no second filter. When the
		/// alias itself is the stop-time alias it is reused; otherwise a stop-time alias is added
		/// and joined to it by JoinStartAndStopOnKey.
		/// </summary>
		void CheckVersioning(BoldSqlNodes.TBoldSqlMember N, ClassPersistenceMapper ObjectMapper, TBoldSQLAliasReference alias){
			if (ObjectMapper.Versioned) {
				TBoldSQLAliasReference StopTimeAliasRef = null;
				if (ObjectMapper.StopTimeAlias == alias.AliasDefinition) {
					StopTimeAliasRef = alias;
					if (N.Query.IsAliasAlreadyHandledForVersioning(alias, null))
						return;
				}
				else {				
					if (N.Query.IsAliasAlreadyHandledForVersioning(alias, ObjectMapper.StopTimeAlias))
						return;
					StopTimeAliasRef = N.Query.AddAliasReference(ObjectMapper.StopTimeAlias);
					N.Query.JoinStartAndStopOnKey(alias, StopTimeAliasRef);
				}
				TBoldSQLWCFInteger HistoryVersion = new TBoldSQLWCFInteger(N.Query.HistoryVersion);
				TBoldSQLWCFColumnRef StopTimeRef = new TBoldSQLWCFColumnRef(StopTimeAliasRef.GetColumnReference("TIMESTAMPSTOP"));
				if (N.Query.HistoryVersion == Int32.MaxValue) {
					N.Query.AddWCF(new TBoldSQLWCFBinaryInfix(StopTimeRef, HistoryVersion, "="));
				}
				else {
					TBoldSQLAliasReference StartTimeAliasRef = null;
					// Reusing the given alias when it already is the start-time alias avoids
					// adding a second alias for the same table.
					if (ObjectMapper.StartTimeAlias == alias.AliasDefinition)
						StartTimeAliasRef = alias;
					else 
						StartTimeAliasRef = N.Query.AddAliasReference(ObjectMapper.StartTimeAlias);
					TBoldSQLWCFColumnRef StartTimeRef = new TBoldSQLWCFColumnRef(StartTimeAliasRef.GetColumnReference("TIMESTAMPSTART"));
					TBoldSQLWCFBinaryInfix Where = new TBoldSQLWCFBinaryInfix(
						new TBoldSQLWCFBinaryInfix(StartTimeRef, HistoryVersion, "<="),
						new TBoldSQLWCFBinaryInfix(StopTimeRef, HistoryVersion, ">="), "AND");
					N.Query.AddWCF(Where);
				}
			}
		}

		void HandleAttribute(BoldSqlNodes.TBoldSqlMember N){
			// Only the first column mapping of the attribute is used, looked up in the owner's
			// alias for this member's alias definition.
			ColumnDefinition ColumnMapper = N.MemberMapper.ColumnReferences[0].Column;
			TBoldSQLAliasReference AliasRef = N.MemberOf.AliasReferenceForAlias(N.MemberMapper.Alias, N.MemberOf.Query, true);
			TBoldSQLColumnReference ColumnRef = AliasRef.GetColumnReference(ColumnMapper.SqlName);
			// A boolean attribute is compared with a true literal. The mapper's BooleanTrueString
			// wins over the config's BooleanTrueLiteral. If both are empty, the attribute falls
			// through to a plain column reference.
			if ((N.IsBoolean)
				&& ((N.MemberMapper.BooleanTrueString != "")
				|| (fConfig.BooleanTrueLiteral != ""))){
				if (N.MemberMapper.BooleanTrueString != ""){
					TBoldSqlWCF Where = new TBoldSQLWCFBinaryInfix(
						new TBoldSQLWCFColumnRef(ColumnRef),
						new TBoldSQLWCFLiteralString(N.MemberMapper.BooleanTrueString), "=");
					// If the owner's query is not the enclosing one, the comparison goes into the
					// owner's query, which is taken over and wrapped in EXISTS on its main alias.
					// The node then yields a condition and no query.
					if (!N.QueryOfMemberOfIsEnclosing()){
						TBoldSQLQuery RelinqQuery = N.MemberOf.RelinquishQuery();
						RelinqQuery.AddWCF(Where);
						Where = new TBoldSQLWCFExists(RelinqQuery, RelinqQuery.MainAlias);
					}
					N.WCF = Where;
				}
				else{
					TBoldSqlWCF Where = new TBoldSQLWCFBinaryInfix(
						new TBoldSQLWCFColumnRef(ColumnRef),
						new TBoldSQLWCFLiteralString(fConfig.BooleanTrueLiteral), "=");
					if (!N.QueryOfMemberOfIsEnclosing()){
						TBoldSQLQuery RelinqQuery = N.MemberOf.RelinquishQuery();
						RelinqQuery.AddWCF(Where);
						Where = new TBoldSQLWCFExists(RelinqQuery, RelinqQuery.MainAlias);
					}
					N.WCF = Where;
				}
			}
			else{
				// A non-boolean attribute yields the column fragment. The node owns the owner's
				// query when that query is not the enclosing one.
				N.WCF = new TBoldSQLWCFColumnRef(ColumnRef);
				if (!N.QueryOfMemberOfIsEnclosing())
					N.Query = N.MemberOf.RelinquishQuery();
			}
		}
		/// <summary>
		/// The owner is visited first so that its query exists. Mappers of any other kind leave the
		/// node unchanged.
		/// </summary>
		public override void VisitTBoldSqlMember(TBoldSqlMember N){	
			N.MemberOf.AcceptVisitor(this);
			Debug.Assert(N.MemberOf.Query != null);
			if (N.MemberMapper is TBoldAbstractGenericAttributeMapper ) {
				HandleAttribute(N);
			}
			else if (N.MemberMapper is TBoldEmbeddedSingleLinkDefaultMapper || N.MemberMapper is TBoldNonEmbeddedLinkDefaultMapper ) {
				HandleRelation(N);
			}
		}

		public override void VisitTBoldSqlNode(TBoldSqlNode N) {
		}
		
		public bool AtLeastOneHasPassthrough {get; private set;}
		
		public override void VisitTBoldSqlOperation(TBoldSqlOperation N){
			// Only nodes whose runtime type is exactly TBoldSqlOperation are handled here; derived
			// node types fall through with nothing done.
			if (N.GetType().Equals(typeof(TBoldSqlOperation))) {
				N.Args.TraverseList(this);
				N.Symbol.BuildWCFOrQuery(N, fNameSpace);
				// Within this class the flag is only ever set to true, so once any visited
				// operation's query has SQL passthrough it stays true for this visitor.
				if (N.HasQuery && N.Query.HasSqlPassthrough())
					AtLeastOneHasPassthrough = true;
			}
		}

		public override void VisitTBoldSqlStrLiteral(TBoldSqlStrLiteral N){
			N.WCF = new TBoldSQLWCFString(N.StrValue);
		}

		public override void VisitTBoldSqlTypeNode(TBoldSqlTypeNode N) {		
		}

		public override void VisitTBoldSqlVariableBinding(TBoldSqlVariableBinding N) {		
		}

		public override void VisitTBoldSqlVariableReference(TBoldSqlVariableReference N) {
			// An external boolean parameter becomes a comparison with the config's true literal.
			// In every other case the node is left without a fragment here.
			if (N.IsExternalVariable() && N.VariableBinding.ExternalVarvalue is bool && fConfig.BooleanTrueLiteral != "") {
				// We need to handle boolean parameters specially when using named parameters 
				// because the parameter value must be true/false, not the underlying database's 
				// representation of true/false.
				TBoldSqlWCF Where = new TBoldSQLWCFBinaryInfix(new TBoldSQLWCFVariable(N.VariableBinding, N), 
					new TBoldSQLWCFLiteralString(fConfig.BooleanTrueLiteral), "=");
				N.WCF = Where;
			}
		}

		public override void VisitTBoldSqlDateLiteral(BoldSqlNodes.TBoldSqlDateLiteral N) {
			N.WCF = new TBoldSQLWCFDate(N.DateValue);
		}

		public override void VisitTBoldSqlTimeLiteral(BoldSqlNodes.TBoldSqlTimeLiteral N) {
			N.WCF = new TBoldSQLWCFTime(N.TimeValue);
		}

		TBoldSQLNameSpace fNameSpace;
		SqlDatabaseConfig fConfig;
	}
}
