/*
 * length wraps Args[0]'s WCF in the database config's length function, first taking over Args[0]'s
 * query when it has one.
 */
using BoldSQLQuery;
using BoldSqlNodes;

namespace BoldSqlSymbols
{
   public class TBSS_Length : TBSS_UnarySymbol
   {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         if (OperationNode.Args[0].HasQuery)
         {
            OperationNode.Query = OperationNode.Args[0].RelinquishQuery();
         }
         OperationNode.WCF = new TBoldSQLWCFUnaryPrefix(OperationNode.Args[0].RelinquishWCF(), __NameSpace.Database.Config.LengthFunctionName);
      }
   }
}
