/*
 * Turns OCL iteration operations (collect, exists, forAll and three orderBy forms) into SQL query
 * parts. Each BuildWCFOrQuery takes over the query held by the iteration's loop variable through
 * RelinquishQuery. It merges into that query the joins and where-clause parts (WCF) of the body
 * arguments, then stores the result on the operation node as a Query, a WCF or both. Args[0] is
 * the source collection and the body arguments start at Args[1]. Exists and forAll wrap the loop
 * query in EXISTS, collect adds tuple-fetch columns, and the ordering symbols add ORDER BY
 * columns, with subclasses deciding which arguments are sort keys and which direction each gets.
 */
using BoldSQLQuery;
using System;
using BoldSqlNodes;
using Eco.Persistence;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Impl;
using Eco.Exceptions;
using Eco.Ocl.Support;

namespace BoldSqlSymbols
{
   public class TBSS_Collect : TBSS_Iteration
   {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         TBoldSqlIteration o = (TBoldSqlIteration)OperationNode;
         // Short path: outside tuple mode, when the body is just the loop variable itself, the
         // loop query is passed through unchanged.
         TBoldSqlVariableReference varRef = o.Args[1] as TBoldSqlVariableReference;
         if ((__NameSpace.PsMode != PsMode.Tuple) && (varRef != null) && (varRef.VariableBinding == o.LoopVar))
            o.Query = o.LoopVar.RelinquishQuery();
         else
         {
            // Any other body yields fetched columns rather than objects, so it is only accepted in
            // tuple mode.
            if (__NameSpace.PsMode != PsMode.Tuple)
               throw new InvalidOperationException($"OclPS doesn't support complex collect-operations. Try PsMode.Tuple instead of {__NameSpace.PsMode}");

            TBoldSqlVariableBinding oldLoopVar = ((TBoldSqlIteration)OperationNode).LoopVar;
            TBoldSQLQuery q = oldLoopVar.RelinquishQuery();
            // First pass: bring the joins of every body argument into q, so the tables used by the
            // columns chosen in the second pass are joined. The i + 1 offset skips the source in
            // Args[0]; for example, Args.Count 3 visits Args[1] and Args[2].
            for (int i = 0; i < OperationNode.Args.Count - 1; i++)
            {
               TBoldSqlNode arg = OperationNode.Args[i + 1];
               if (arg.HasQuery)
               {
                  AddAllJoinsToThisQuery(q, arg);
               }
               else if ((arg.WCF is TBoldSQLWCFWithQuery) && ((arg.WCF as TBoldSQLWCFWithQuery).Query != null))
               {
                  TBoldSQLQuery WQ = (arg.WCF as TBoldSQLWCFWithQuery).Query;
                  q.AddWCF(arg.WCF);
                  foreach (TBoldSQLJoin j in WQ.Joins)
                  {
                     q.AddJoin(j.fColumnRef1, j.fColumnRef2, false);
                  }
               }
            }

            // Second pass: each body argument adds one column to the tuple fetch, in argument
            // order. Argument kinds not handled here throw.
            for (int i = 0; i < OperationNode.Args.Count - 1; i++)
            {
               TBoldSqlNode arg = OperationNode.Args[i + 1];
               if (arg is TBoldSqlVariableReference && (arg as TBoldSqlVariableReference).VariableBinding.ObjectMapper != null)
               {// collect(x)
                  TBoldSQLAliasReference aaref = (arg as TBoldSqlVariableReference).MainAliasRef(null);
                  // An object reference is fetched as the first column of its primary alias's id
                  // key.
                  ColumnDefinition coldef = (arg as TBoldSqlVariableReference).VariableBinding.ObjectMapper.PrimaryAlias.IdKey.KeyColumns[0].Column;
                  TBoldSQLColumnReference column = aaref.GetColumnReference(coldef.SqlName);
                  q.AddColumnToTupleFetch(column.PrefixedColumnName, true);
               }
               else if (arg.WCF is TBoldSQLWCFSize)
               {//collect(aaa.RelName.size)
                  // A size expression becomes COUNT(*), added without distinct.
                  q.AddColumnToTupleFetch("COUNT(*)", false);
               }
               else if (arg.WCF is TBoldSQLWCFWithQuery)
               {//collect(null.GetRelatedSet(''))          
                  TBoldSQLColumnReference fetchColumn = (arg.WCF as TBoldSQLWCFWithQuery).Query.GetColumnToRetrieve(0);
                  String PrefixedColumnName = fetchColumn.PrefixedColumnName;
                  String GroupOperation = (arg.WCF as TBoldSQLWCFWithQuery).Query.fGroupOperation;
                  bool distinct = true;
                  // When the subquery has a group operation, the column is wrapped in it and
                  // fetched non-distinct. For example, "MAX" and "A.X" give "MAX(A.X)".
                  if (!String.IsNullOrEmpty(GroupOperation))
                  {
                     PrefixedColumnName = GroupOperation + "(" + PrefixedColumnName + ")";
                     distinct = false;
                  }
               
                  q.AddColumnToTupleFetch(PrefixedColumnName, distinct);
               }
               else if (arg is TBoldSqlMember)
               {//collect(aaa.try)
                  TBoldSqlMember m = (TBoldSqlMember)arg;
                  TBoldSQLAliasReference airef = null;
                  // A member with its own object mapper uses its own alias; otherwise the owning
                  // object's alias is used. If that alias is not the one the member's mapper lives
                  // in, a reference to the right alias is obtained within q.
                  if (m.HasObjectMapper)
                     airef = m.MainAliasRef(null);
                  else
                     airef = m.MemberOf.MainAliasRef(null);
                  if (airef.AliasDefinition != m.MemberMapper.Alias)
                     airef = OperationNode.AliasReferenceForAlias(m.MemberMapper.Alias, q, false);
                  // Only the member mapping's first column is fetched.
                  String ColumnName = m.MemberMapper.ColumnReferences[0].Column.SqlName;
                  TBoldSQLColumnReference column = airef.GetColumnReference(ColumnName);
                  q.AddColumnToTupleFetch(column.PrefixedColumnName, true);
               }
               else
                  throw new EcoException("Limits to what can be had in a ps collect, you tried " + arg.GetType().Name);
            }
            // The loop variable's remaining WCF moves to the node together with the built query.
            OperationNode.WCF = oldLoopVar.RelinquishWCF();
            OperationNode.Query = q;
         }
      }
      /// <summary>
      /// Copies every join of node's query into query. It also merges the alias references of both
      /// join columns, so that query holds the aliases those joins use. It does nothing when node
      /// has no query.
      /// </summary>
      private void AddAllJoinsToThisQuery(TBoldSQLQuery query, TBoldSqlNode node)
      {
         if (node.HasQuery)
         {
            foreach (TBoldSQLJoin join in node.Query.Joins)
            {
               query.AddJoin(join.fColumnRef1, join.fColumnRef2, true);
               query.MergeAliasReferences(join.fColumnRef1.AliasReference);
               query.MergeAliasReferences(join.fColumnRef2.AliasReference);
            }
         }
      }
   }
   public class TBSS_Exists: TBSS_Iteration
   {
      /// <summary>
      /// The loop query gets the body condition from Args[1], and the node's WCF becomes
      /// EXISTS(that query), correlated through the source's main alias reference.
      /// </summary>
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         TBoldSQLQuery query = ((TBoldSqlIteration)OperationNode).LoopVar.RelinquishQuery();
         query.AddWCF(OperationNode.Args[1].RelinquishWCF());
         OperationNode.WCF = new TBoldSQLWCFExists(query, OperationNode.Args[0].MainAliasRef(query));
      }
   }
   public class TBSS_ForAll : TBSS_Iteration
   {
      /// <summary>
      /// forAll(x | c) is expressed as NOT EXISTS over the loop rows where NOT c holds.
      /// </summary>
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         TBoldSQLQuery query = ((TBoldSqlIteration)OperationNode).LoopVar.RelinquishQuery();
         TBoldSqlWCF whereClause = new TBoldSQLWCFUnaryPrefix(OperationNode.Args[1].RelinquishWCF(), "NOT");
         query.AddWCF(whereClause);

         whereClause = new TBoldSQLWCFExists(query, OperationNode.Args[0].MainAliasRef(query));
         OperationNode.WCF = new TBoldSQLWCFUnaryPrefix(whereClause, "NOT");
      }
   }

   public abstract class TBSS_AbstractOrder : TBSS_Iteration
   {
      /// <summary>
      /// Subclasses decide how many sort keys exist, which argument node each key is, and its
      /// direction.
      /// </summary>
      public abstract OclSortDirection GetDirection(TBoldSqlNodeList Args, int index);
      public abstract TBoldSqlNode GetNode(TBoldSqlNodeList Args, int index);
      public abstract int GetArgCount(TBoldSqlNodeList Args);

      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         TBoldSqlVariableBinding LoopVar = ((TBoldSqlIteration)OperationNode).LoopVar;
         TBoldSQLQuery query = LoopVar.RelinquishQuery();
         for (int i = 0; i < GetArgCount(OperationNode.Args); i++)
         {// We need to be careful when relinquishing here, the node is shared (in self-assoc) 
            TBoldSqlNode arg = GetNode(OperationNode.Args, i);
            if (arg.HasQuery)
            {
               foreach (TBoldSQLJoin join in arg.Query.Joins)
               {
                  // MergeAliasReferences returns the alias reference that lives in query. The join
                  // is rebuilt on those references so it points at query's own aliases rather than
                  // the argument's. The loop variable gets them too, so later alias lookups
                  // through it find the same references.
                  TBoldSQLAliasReference aliasRef1 = query.MergeAliasReferences(join.fColumnRef1.AliasReference);
                  TBoldSQLAliasReference aliasRef2 = query.MergeAliasReferences(join.fColumnRef2.AliasReference);
                  LoopVar.MergeAliasReferences(aliasRef1);
                  LoopVar.MergeAliasReferences(aliasRef2);
                  TBoldSQLColumnReference columnRef1 = new TBoldSQLColumnReference(aliasRef1, join.fColumnRef1.ColumnDescription);
                  TBoldSQLColumnReference columnRef2 = new TBoldSQLColumnReference(aliasRef2, join.fColumnRef2.ColumnDescription);
                  query.AddJoin(columnRef1, columnRef2, true);
               }
            }
         }
         for (int i = 0; i < GetArgCount(OperationNode.Args); i++)
         {
            TBoldSqlNode arg = GetNode(OperationNode.Args, i);
            // Each sort key must be a member mapped to exactly one column.
            if (!(arg is TBoldSqlMember))
            {
               throw new EcoException("Argument to OrderBy must be a Member");
            }
            TBoldSqlMember member = (TBoldSqlMember)arg;
            if (member.MemberMapper.ColumnReferences.Count != 1)
            {
               throw new EcoException("Argument to OrderBy must have exactly 1 column");
            }
            TBoldSQLAliasReference aliasRef = OperationNode.AliasReferenceForAlias(member.MemberMapper.Alias, query, false);
            ICustomOrderByMapping customOrder = null;
            // An attribute mapping that implements ICustomOrderByMapping is passed along to
            // AddColumnToOrderBy; otherwise null is passed.
            if (member.MemberMapper is TBoldGenericSingleColumnAttributeMapper)
            {
               TBoldGenericSingleColumnAttributeMapper colMapper = member.MemberMapper as TBoldGenericSingleColumnAttributeMapper;
               if (colMapper.Mapping is ICustomOrderByMapping)
                  customOrder = colMapper.Mapping as ICustomOrderByMapping;
            }
            String ColumnName = member.MemberMapper.ColumnReferences[0].Column.SqlName;
            TBoldSQLColumnReference columnRef = aliasRef.GetColumnReference(ColumnName);
            OclSortDirection direction = GetDirection(OperationNode.Args, i);
            query.AddColumnToOrderBy(columnRef, direction, customOrder);
         }
         // The loop variable's WCF and the ordered query both move to the node.
         OperationNode.WCF = LoopVar.RelinquishWCF();
         OperationNode.Query = query;
      }
   }
   public class TBSS_orderby : TBSS_AbstractOrder
   {
      /// <summary>
      /// Every key gets the zero value of OclSortDirection; the keys are Args[1] onward.
      /// </summary>
      public override OclSortDirection GetDirection(TBoldSqlNodeList Args, int index)
      {
         return 0;
      }
      public override TBoldSqlNode GetNode(TBoldSqlNodeList Args, int index)
      {
         return Args[index + 1];
      }
      public override int GetArgCount(TBoldSqlNodeList Args)
      {
         return Args.Count - 1;
      }
   }
   public class TBSS_orderDescending : TBSS_AbstractOrder
   {
      /// <summary>
      /// Every key is descending; the keys are Args[1] onward.
      /// </summary>
      public override OclSortDirection GetDirection(TBoldSqlNodeList Args, int index)
      {
         return OclSortDirection.descending;
      }
      public override TBoldSqlNode GetNode(TBoldSqlNodeList Args, int index)
      {
         return Args[index + 1];
      }
      public override int GetArgCount(TBoldSqlNodeList Args)
      {
         return Args.Count - 1;
      }
   }
   public class TBSS_orderGeneric : TBSS_AbstractOrder
   {
      /// <summary>
      /// Arguments alternate between key and direction: key i is Args[2i+1] and its direction is
      /// Args[2i+2]. For example, Args.Count 5 gives (5-1)/2 = 2 pairs, with keys Args[1] and
      /// Args[3] and directions Args[2] and Args[4].
      /// </summary>
      public override OclSortDirection GetDirection(TBoldSqlNodeList Args, int index)
      {
         TBoldSqlNode sortNode = Args[index * 2 + 2];
         int sortIntVal = ((TBoldSqlEnumLiteral) sortNode).Intvalue;
         // An enum literal whose Intvalue is -1 is rejected; any other value is cast to
         // OclSortDirection.
         if (sortIntVal == -1)
         {
            throw new InvalidOperationException(
                  String.Format(System.Globalization.CultureInfo.CurrentCulture, "OrderByGeneric requires the ordering-criteria to be one of OclSortDirection::ascending, OclSortDirection::descending, #ascending or #descending", Name));
         }
         return (OclSortDirection) sortIntVal;
      }
      public override TBoldSqlNode GetNode(TBoldSqlNodeList Args, int index)
      {
         return Args[index * 2 + 1];
      }
      public override int GetArgCount(TBoldSqlNodeList Args)
      {
         return (Args.Count - 1) / 2;
      }
   }
}
