/*
 * Builds a condition that ties a primary node's first id-key column to a secondary node. An
 * external variable becomes a condition over a list of object ids. Any other variable is joined
 * column by column on the key pair found between the two alias definitions, with the equalities
 * ANDed together. Any other node becomes an IN subquery over the secondary node's query. Every
 * branch except the key-pair join requires a single-column id key.
 */
using System;
using BoldSQLQuery;
using BoldSqlNodes;
using System.Globalization;
using Eco.Persistence;
using Eco.Persistence.Impl;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Configuration;
using Eco.Support;
using Eco;
using Eco.Exceptions;
using Eco.DataRepresentation;
namespace BoldSqlSymbols.Units{
	public class BoldSqlSymbols{
		public static TBoldSqlWCF JoinNodesOnPrimaryKey(TBoldSqlNode PrimaryNode, TBoldSqlNode SecondaryNode){
			TBoldSqlWCF result;
			TBoldSQLAliasReference PrimaryAliasRef = PrimaryNode.MainAliasRef(null);
			// The primary alias must have an id key, or an InvalidOperationException naming the
			// alias is thrown.
			if (!PrimaryAliasRef.AliasDefinition.HasIdKey)
				throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "Alias {0} has no id-key. Required for this operation", new object[]{PrimaryAliasRef.AliasName}));

			TBoldSQLColumnReference primaryColumnRef = PrimaryAliasRef.GetColumnReference(PrimaryAliasRef.AliasDefinition.IdKey.KeyColumns[0].Column.SqlName);
			if (SecondaryNode is TBoldSqlVariableReference){
				TBoldSqlVariableReference SecondaryVarRef = (TBoldSqlVariableReference)SecondaryNode;
			
				if (SecondaryVarRef.IsExternalVariable()){
					Object varValue = SecondaryVarRef.VariableBinding.ExternalVarvalue;
					if (PrimaryAliasRef.AliasDefinition.IdKey.KeyColumns.Count != 1)
						throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "Alias {0} has a composite key. Not supported for this operation", new object[]{PrimaryAliasRef.AliasName}));
				    
					ObjectIdList objectIDs;
					// An ObjectIdList is used as is and a single ObjectId is wrapped in a list. A
					// null value gives an empty list, and any other type throws ArgumentException.
					if (varValue is ObjectIdList)
						objectIDs = (ObjectIdList)varValue;
					else if (varValue is ObjectId)
						objectIDs = new ObjectIdList((ObjectId)varValue);
					else if (varValue == null)
						objectIDs = new ObjectIdList();
					else throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, "Unhandled type of ExternalVarValue: {0}", new object[]{varValue.GetType().ToString()}));
					result = TBoldSQLWCFBinaryInfix.CreateWCFForIdList(primaryColumnRef, objectIDs);
				}
				else{
					TBoldSQLAliasReference SecondaryAliasRef = SecondaryNode.MainAliasRef(null);
					// The equalities are chained left to right: three key columns give ((a0 = b0)
					// AND (a1 = b1)) AND (a2 = b2).
					TKeyJoinPair keys = TKeyJoinPair.FindJoinKey(PrimaryAliasRef.AliasDefinition, SecondaryAliasRef.AliasDefinition);
					result = new TBoldSQLWCFBinaryInfix(
						new TBoldSQLWCFColumnRef(PrimaryAliasRef.GetColumnReference(keys.Key1.KeyColumns[0].Column.SqlName)),
						new TBoldSQLWCFColumnRef(SecondaryAliasRef.GetColumnReference(keys.Key2.KeyColumns[0].Column.SqlName)), "=");

					for (int i = 1; i < keys.Key1.KeyColumns.Count; i++){
						TBoldSqlWCF additionalKeyJoin = new TBoldSQLWCFBinaryInfix(
							new TBoldSQLWCFColumnRef(PrimaryAliasRef.GetColumnReference(keys.Key1.KeyColumns[i].Column.SqlName)),
							new TBoldSQLWCFColumnRef(SecondaryAliasRef.GetColumnReference(keys.Key2.KeyColumns[i].Column.SqlName)), "=");
						
						result = new TBoldSQLWCFBinaryInfix(result, additionalKeyJoin, "AND");
					}
				}
			}
			else {
				if (PrimaryAliasRef.AliasDefinition.IdKey.KeyColumns.Count != 1)
					throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "Alias {0} has a composite key. Not supported for this operation", new object[]{PrimaryAliasRef.AliasName}));
				
				// The secondary node's query is taken over as the subquery, and its main alias is
				// resolved within that query.
				TBoldSQLQuery relinqSecondQuery = SecondaryNode.RelinquishQuery(); 
				result = new TBoldSQLWCFInQuery(new TBoldSQLWCFColumnRef(primaryColumnRef), relinqSecondQuery, SecondaryNode.MainAliasRef(relinqSecondQuery));

			}
			return result;
		}
	}
}
