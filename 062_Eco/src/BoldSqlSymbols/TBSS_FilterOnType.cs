/*
 * Turns type tests and casts (filterOnType, oclIsTypeOf, oclIsKindOf and oclAsType) into SQL.
 * Args[0] is the object expression, and Args[1] supplies the target class mapper, which each
 * ResolveObjectMapper returns as the result type. The type tests compare the table's single
 * discriminator column against a list of class values in the form "column IN (list)". That
 * condition is either added to the query taken over from Args[0] or combined with its WCF by AND.
 * Alias references are copied from Args[0] so later nodes reach the same tables.
 */
using System;
using BoldSQLQuery;
using Eco.Persistence;
using Eco.Persistence.Impl;
using Eco.Persistence.ORMapping;
using BoldSqlNodes;

namespace BoldSqlSymbols
{
   public class TBSS_FilterOnType : TBSS_Symbol
   {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         ClassPersistenceMapper RightMapper = OperationNode.Args[1].ObjectMapper;
         TBoldSQLAliasReference leftAliasRef = OperationNode.Args[0].MainAliasRef(null);
         // The alias must have exactly one discriminator; the foreach then just leaves that single
         // element in leftDiscriminator.
         if (leftAliasRef.AliasDefinition.Discriminators.Count != 1) throw new Exception("FilterOnType requires tables that has exactly one discriminator!");
         DiscriminatorImplementation leftDiscriminator = null;
         foreach (DiscriminatorImplementation d in leftAliasRef.AliasDefinition.Discriminators)
            leftDiscriminator = d;
         TBoldSQLWCFColumnRef leftColumnRef = new TBoldSQLWCFColumnRef(leftAliasRef.GetColumnReference(leftDiscriminator.ColumnRef.Column.SqlName));

         // The list holds the values from SubClassesId for the target class's discriminator and
         // the database config, wrapped in parentheses for use with IN.
         TBoldSQLWCFGenericExpression rightList = new TBoldSQLWCFGenericExpression("(" + RightMapper.SubClassesId(leftDiscriminator.Discriminator, __NameSpace.Database.Config) + ")");

         TBoldSQLWCFBinaryInfix whereClause =
                              new TBoldSQLWCFBinaryInfix(
                                    leftColumnRef,
                                    rightList,
                                    "IN"
                              );

         // If Args[0] has a query, the node takes it over and the IN condition goes into it.
         // Otherwise the condition becomes the node's WCF, ANDed with Args[0]'s WCF when one
         // exists.
         if (OperationNode.Args[0].HasQuery)
            OperationNode.Query = OperationNode.Args[0].RelinquishQuery();
         if (OperationNode.HasQuery)
            OperationNode.Query.AddWCF(whereClause);
         else
         {
            if (OperationNode.Args[0].WCF != null)
               whereClause = new TBoldSQLWCFBinaryInfix(whereClause, OperationNode.Args[0].RelinquishWCF(), "AND");
            OperationNode.WCF = whereClause;
         }
         OperationNode.CopyAliasReferences(OperationNode.Args[0]);
      }

      public override ClassPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
      {
         return OperationNode.Args[1].ObjectMapper;
      }
   }

   public class TBSS_OclIsTypeOf : TBSS_Common_OclIsTypeOf_OclIsKindOf
   {
      public override string Name
      {
         get { return "OclIsTypeOf"; }
      }
   }

   public class TBSS_OclIsKindOf : TBSS_Common_OclIsTypeOf_OclIsKindOf
   {
      public override string Name
      {
         get { return "OclIsKindOf"; }
      }
   }

   /// <summary>
   /// Shared by oclIsTypeOf and oclIsKindOf; BuildWCFOrQuery tells them apart by the node's Symbol
   /// type. It handles three cases: the loop variable, a member with an object mapper, and anything
   /// else.
   /// </summary>
   public class TBSS_Common_OclIsTypeOf_OclIsKindOf : TBSS_BinarySymbol
   {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         if (OperationNode.Args[0] is TBoldSqlVariableReference
               && ((TBoldSqlVariableReference)OperationNode.Args[0]).VariableBinding.IsLoopVar)
         {
            // For a loop variable the node gets its own new query with the main columns retrieved,
            // and the IN condition becomes its WCF.
            OperationNode.NewQuery(__NameSpace);
            OperationNode.EnsureRetrievalOfMainColumns();

            ClassPersistenceMapper RightMapper = OperationNode.Args[1].ObjectMapper;
            TBoldSQLAliasReference leftAliasRef = OperationNode.Args[0].MainAliasRef(null);
            if (leftAliasRef.AliasDefinition.Discriminators.Count != 1) throw new Exception("OclIsTypeOf requires tables that has exactly one discriminator!");
            DiscriminatorImplementation leftDiscriminator = null;
            foreach (DiscriminatorImplementation d in leftAliasRef.AliasDefinition.Discriminators)
               leftDiscriminator = d;
            TBoldSQLWCFColumnRef leftColumnRef = new TBoldSQLWCFColumnRef(leftAliasRef.GetColumnReference(leftDiscriminator.ColumnRef.Column.SqlName));

            // If this is the implementation of OclIsTypeOf, the generated SQL should only match if there are
            // no subclasses to this type. if OclIsKindOf, subclasses should match as well as the exact class
            TBoldSQLWCFGenericExpression rightList = new TBoldSQLWCFGenericExpression("(" + RightMapper.SubClassesId(leftDiscriminator.Discriminator, __NameSpace.Database.Config) + ")");
            // oclIsTypeOf narrows the list to the one discriminator value of the exact class,
            // looked up by the target mapper's TopSortedIndex.
            if (OperationNode.Symbol is TBSS_OclIsTypeOf)
               rightList = new TBoldSQLWCFGenericExpression("(" + leftDiscriminator.Discriminator.DiscriminatorValuesByClassId(RightMapper.TopSortedIndex).Value + ")");

            TBoldSQLWCFBinaryInfix whereClause =
                                 new TBoldSQLWCFBinaryInfix(
                                       leftColumnRef,
                                       rightList,
                                       "IN"
                                 );

            OperationNode.WCF = whereClause;
         }
         else if (OperationNode.Args[0] is TBoldSqlMember
               && (OperationNode.Args[0] as TBoldSqlMember).HasObjectMapper)
         {
               ClassPersistenceMapper RightMapper = OperationNode.Args[1].ObjectMapper;
               TBoldSQLAliasReference leftAliasRef = OperationNode.Args[0].MainAliasRef(null);
               if (leftAliasRef.AliasDefinition.Discriminators.Count != 1) throw new Exception("FilterOnType requires tables that has exactly one discriminator!");
               DiscriminatorImplementation leftDiscriminator = null;
               foreach (DiscriminatorImplementation d in leftAliasRef.AliasDefinition.Discriminators)
                  leftDiscriminator = d;
               TBoldSQLWCFColumnRef leftColumnRef = new TBoldSQLWCFColumnRef(leftAliasRef.GetColumnReference(leftDiscriminator.ColumnRef.Column.SqlName));

               TBoldSQLWCFGenericExpression rightList = new TBoldSQLWCFGenericExpression("(" + RightMapper.SubClassesId(leftDiscriminator.Discriminator, __NameSpace.Database.Config) + ")");
               if (OperationNode.Symbol is TBSS_OclIsTypeOf)
                  rightList = new TBoldSQLWCFGenericExpression("(" + leftDiscriminator.Discriminator.DiscriminatorValuesByClassId(RightMapper.TopSortedIndex).Value + ")");
               TBoldSQLWCFBinaryInfix whereClause =
                                    new TBoldSQLWCFBinaryInfix(
                                          leftColumnRef,
                                          rightList,
                                          "IN"
                                    );

               if (OperationNode.Args[0].HasQuery)
                  OperationNode.Query = OperationNode.Args[0].RelinquishQuery();
               if (OperationNode.Args[0].WCF != null)
                  whereClause = new TBoldSQLWCFBinaryInfix(whereClause, OperationNode.Args[0].RelinquishWCF(), "AND");
               OperationNode.WCF = whereClause;
               OperationNode.CopyAliasReferences(OperationNode.Args[0]);
               CollectArgWCFs(OperationNode);
         }
         else
         {
            // For any other argument kind no type filter is applied, and the condition is the
            // constant 1 = 1.
            TBoldSqlWCF DontCare = OperationNode.Args[0].RelinquishWCF(); // Just to clear eventual parameters
            OperationNode.WCF = new TBoldSQLWCFBinaryInfix(
                                                   new TBoldSQLWCFPlainStringWriter("1"),
                                                   new TBoldSQLWCFPlainStringWriter("1"),
                                                   "=");
         }
      }
      public override ClassPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
      {
         return OperationNode.Args[1].ObjectMapper;
      }
   }

   /// <summary>
   /// Casts by joining the node's main alias to Args[0]'s alias on their id key when Args[0] is the
   /// loop variable; otherwise Args[0]'s query is passed through unchanged.
   /// </summary>
   public class TBSS_OclAsType : TBSS_Symbol
   {
      public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace __NameSpace)
      {
         if (OperationNode.Args[0] is TBoldSqlVariableReference
               && ((TBoldSqlVariableReference)OperationNode.Args[0]).VariableBinding.IsLoopVar)
         {
            OperationNode.NewQuery(__NameSpace);
            OperationNode.EnsureRetrievalOfMainColumns();

            TBoldSQLAliasReference mainAliasRef = OperationNode.MainAliasRef(null);
            TBoldSQLAliasReference otherRef = OperationNode.Args[0].MainAliasRef(null);

            // The key pair found between the two aliases must be an id key, or the cast throws.
            TKeyJoinPair pair = TKeyJoinPair.FindJoinKey(mainAliasRef.AliasDefinition, otherRef.AliasDefinition);
            if (!pair.Key1.Key.IsId)
            {
               throw new InvalidOperationException(String.Format("Aliases {0} and {1} can not be joined on an id-key", mainAliasRef.AliasName, otherRef.AliasName));
            }
            // The columns of Key1 and Key2 are joined pairwise by position; for example, a
            // two-column key adds two joins.
            for (int i = 0; i < pair.Key1.KeyColumns.Count; i++)
            {
               OperationNode.Query.AddJoin(mainAliasRef.GetColumnReference(pair.Key1.KeyColumns[i].Column.SqlName), otherRef.GetColumnReference(pair.Key2.KeyColumns[i].Column.SqlName), false);
            }
         }
         else
         {
            OperationNode.Query = OperationNode.Args[0].RelinquishQuery();
         }
      }
      public override ClassPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
      {
         return OperationNode.Args[1].ObjectMapper;
      }
   }
}
