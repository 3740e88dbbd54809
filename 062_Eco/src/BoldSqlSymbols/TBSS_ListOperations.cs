/*
 * Set operations (union, intersection, symmetric difference and difference) each build a new query
 * on the node. Its where clause combines two conditions, each matching the node's rows to one
 * argument on the primary key. The conditions are joined with OR, AND, XOR or AND NOT. The result
 * type is the nearest common superclass of the two arguments' mappers.
 */
using BoldSqlNodes;
using BoldSQLQuery;
using Eco.Persistence;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Impl;
using System.Diagnostics;

namespace BoldSqlSymbols
{
   public class TBSS_ListOperations : TBSS_Symbol
   {
      protected TBoldSqlWCF CreateBoldIdMatchWCF(TBoldSqlOperation MainNode, TBoldSqlNode ArgNode)
      {
         // The id match comes from JoinNodesOnPrimaryKey; the assertion only checks it is non-null
         // in debug builds.
         TBoldSqlWCF whereClause = Units.BoldSqlSymbols.JoinNodesOnPrimaryKey(MainNode, ArgNode);
         Debug.Assert(whereClause != null);
         return whereClause;
      }
      public override ClassPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
      {
         ClassPersistenceMapper prevType = OperationNode.Args[0].ObjectMapper;
         ClassPersistenceMapper nextType = OperationNode.Args[1].ObjectMapper;
         // Walks both mappers up their superclass chains until they meet. The one with the larger
         // TopSortedIndex always steps up first. For example, indexes 7 and 4: 7 steps to its
         // superclass, say index 2; then 4 steps up, and so on until both are the same mapper.
         // This relies on the two mappers sharing an ancestor.
         while (prevType != nextType)
         {
            if (prevType.TopSortedIndex > nextType.TopSortedIndex)
            {
               prevType = prevType.SuperClassMapper;
            }
            else
            {
               nextType = nextType.SuperClassMapper;
            }
         }
         return prevType;
      }
   }
   public class TBSS_union : TBSS_ListOperations
   {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         OperationNode.NewQuery(__NameSpace);

         OperationNode.Query.AddWCF(
                        new TBoldSQLWCFBinaryInfix(
                              CreateBoldIdMatchWCF(OperationNode, OperationNode.Args[0]),
                              CreateBoldIdMatchWCF(OperationNode, OperationNode.Args[1]),
                              "OR"
                        )
                     );
      }
   }
   public class TBSS_Intersection : TBSS_ListOperations
   {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         OperationNode.NewQuery(__NameSpace);

         OperationNode.Query.AddWCF(
                        new TBoldSQLWCFBinaryInfix(
                              CreateBoldIdMatchWCF(OperationNode, OperationNode.Args[0]),
                              CreateBoldIdMatchWCF(OperationNode, OperationNode.Args[1]),
                              "AND"
                        )
                     );
      }
   }
   public class TBSS_SymmetricDifference : TBSS_ListOperations
   {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         OperationNode.NewQuery(__NameSpace);

         OperationNode.Query.AddWCF(
                        new TBoldSQLWCFBinaryInfix(
                              CreateBoldIdMatchWCF(OperationNode, OperationNode.Args[0]),
                              CreateBoldIdMatchWCF(OperationNode, OperationNode.Args[1]),
                              "XOR"
                        )
                     );
      }
   }
   public class TBSS_Difference : TBSS_ListOperations
   {
      /// <summary>
      /// Keeps rows that match Args[0] and do not match Args[1].
      /// </summary>
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         OperationNode.NewQuery(__NameSpace);

         OperationNode.Query.AddWCF(
                        new TBoldSQLWCFBinaryInfix(
                              CreateBoldIdMatchWCF(OperationNode, OperationNode.Args[0]),
                              new TBoldSQLWCFUnaryPrefix(
                              CreateBoldIdMatchWCF(OperationNode, OperationNode.Args[1]),
                              "NOT"
                           ),
                              "AND"
                        )
                     );
      }
   }
}
