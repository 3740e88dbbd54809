/*
 * Div and Mod combine both arguments' where-clause parts into a binary prefix expression under the
 * symbol's SqlName, taking the WCFs over from Args[0] and Args[1].
 */
using BoldSqlNodes;
using BoldSQLQuery;
using Eco.Persistence.ORMapping;

namespace BoldSqlSymbols 
{
    public class TBSS_PrefixBinarySymbol: TBSS_Symbol 
    {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace) 
      {
         OperationNode.WCF = new TBoldSQLWCFBinaryPrefix(OperationNode.Args[0].RelinquishWCF(), OperationNode.Args[1].RelinquishWCF(), SqlName);
      }
   }
   public class TBSS_Div: TBSS_PrefixBinarySymbol {}
   public class TBSS_Mod: TBSS_PrefixBinarySymbol {}
}
