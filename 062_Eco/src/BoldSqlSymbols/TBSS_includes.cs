/*
 * includes adds a primary-key match with Args[1] to Args[0]'s query, then makes the node's WCF
 * EXISTS over that query, correlated through Args[0]'s main alias. Args[0] must have a query, or
 * an internal error is thrown.
 */
using BoldSqlNodes;
using BoldSQLQuery;

namespace BoldSqlSymbols
{
   public class TBSS_includes : TBSS_Symbol
   {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         if (!OperationNode.Args[0].HasQuery)
         {
            throw new Eco.Exceptions.EcoInternalErrorException("Arg 0 for Includes has no Query");
         }
         TBoldSqlWCF whereClause = Units.BoldSqlSymbols.JoinNodesOnPrimaryKey(OperationNode.Args[0], OperationNode.Args[1]);
         OperationNode.Args[0].Query.AddWCF(whereClause);

         TBoldSQLQuery query = OperationNode.Args[0].RelinquishQuery();
         OperationNode.WCF = new TBoldSQLWCFExists(query, OperationNode.Args[0].MainAliasRef(query));
      }
   }
}
