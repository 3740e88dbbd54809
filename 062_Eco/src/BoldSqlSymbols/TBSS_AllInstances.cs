/*
 * allInstances starts a fresh query on the node; the result's class mapper is taken from Args[0].
 */
using Eco.Persistence.ORMapping;
using Eco.Persistence;
using BoldSQLQuery;
using Eco.Persistence.Impl;
using BoldSqlNodes;

namespace BoldSqlSymbols 
{
   public class TBSS_AllInstances: TBSS_Symbol 
   {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace) 
      {
         OperationNode.NewQuery(__NameSpace);
      }
      public override ClassPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode) 
      {
         return OperationNode.Args[0].ObjectMapper;
      }
   }
}
