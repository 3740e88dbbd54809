/*
 * Moves column values into a target table with one UPDATE, optionally chained through AlsoMoveData
 * so that several source-to-target column pairs go into the same statement. Every link uses the
 * head's aliases and target class for the table, the join and the discriminator filter; each link
 * contributes only its column pair. Signature gives text that does not depend on chain order, and
 * CompareTo uses it, so two chains holding the same pairs between the same tables compare equal.
 */
using System;
using System.Collections.Generic;
using Eco.Persistence.ORMapping;
using Eco.Support;
using System.Collections;

namespace Eco.Persistence.Evolutor
{
	public class TBoldMoveData: TBoldTwoColumnOperation, IComparable
	{
		public ClassDefinition TargetClassDef {get; private set;}
		
		public string Signature
		{
			get
			{
				// The pairs are sorted so that the order in which links were chained does not
				// change the signature; for example, B->Y then A->X gives T1->T2 followed by the
				// comma text of A->X, B->Y.
				ArrayList signatureList = new ArrayList();
				TBoldMoveData md = this;
				while (md != null)
				{
					signatureList.Add(md.SourceColumn + "->" + md.TargetColumn);
					md = md.AlsoMoveData;
				}
				signatureList.Sort();
				List<string> signatureComponents = new List<string>();
				System.Collections.IEnumerator i = signatureList.GetEnumerator();
				while (i.MoveNext())
					signatureComponents.Add(i.Current.ToString());
				return string.Format("{0}->{1}:{2}", SourceAlias.Table.Name, TargetAlias.Table.Name, CommaTextSupport.StringCollectionToCommaText(signatureComponents));				
			}
		}
		
        public TBoldMoveData AlsoMoveData{get; set;}
        
        public TBoldMoveData(TBoldDataBaseEvolutorScript script, AliasDefinition sourceAlias, AliasDefinition targetAlias, string sourceColumn, string targetColumn, ClassDefinition targetClassDef): base(script, sourceAlias, targetAlias, sourceColumn, targetColumn)
		{
			TargetClassDef = targetClassDef;
		}

		public void  Execute()
		{
            string sql;
            List<string> setList = new List<string>();
            List<string> colList = new List<string>();
            List<string> valueList = new List<string>();
            List<string> joinList = new List<string>();
            List<string> whereList = new List<string>();
            TBoldMoveData md = this;
			while (md != null)
			{
                Script.Comment("Move data from {0}.{1} to {2}.{3} (Target class: {4})", md.SourceAlias.Table.Name, md.SourceColumn, md.TargetAlias.Table.Name, md.TargetColumn, md.TargetClassDef.Name);
                // colList and valueList stay index-aligned, so entry j of each forms one
                // source-to-target pair.
                colList.Add(md.SourceColumn);
                valueList.Add(md.TargetColumn);
                md = md.AlsoMoveData;
			}

            foreach (DiscriminatorImplementation di in TargetAlias.Discriminators)
            {
                // Rows are restricted to the target class by its discriminator values, looked up
                // by discriminator name.
                DiscriminatorValue dv = TargetClassDef.DiscriminatorValues.FindByName(di.Discriminator.Name);
                if (dv != null)
                    whereList.Add(QuoteName(di.ColumnRef.Column.Name) + "=" + dv.Value);


            }
			// When the tables are the same, compared ignoring case, values are copied within each
			// row; for example, SET Title = Name (quoting omitted).
			if (EcoSupport.CaseIndependentEqual(SourceAlias.Table.Name, TargetAlias.Table.Name))
			{
				for (int j = 0; j < colList.Count; j++)
					setList.Add(string.Format("{0} = {1}", QuoteName(valueList[j]), QuoteName(colList[j])));
				sql = string.Format("UPDATE {0} SET {1}",QuoteName(TargetAlias.Table.Name), EcoSupport.SeparateStringCollection(setList, ", ", "", ""));
			}
			else
			{
				{
				    // Otherwise each target column gets a correlated subquery that reads the
				    // source row, aliased Source, whose common key columns equal the target row's.
				    KeyDefinition matchingKey = SourceAlias.FindCommonKey(TargetAlias);
				    ColumnReferenceCollection srcCrc = SourceAlias.Keys[matchingKey.Name].KeyColumns;
				    ColumnReferenceCollection trgCrc = TargetAlias.Keys[matchingKey.Name].KeyColumns;
				    for (int i = 0; i < srcCrc.Count; i++)
				    {
				        joinList.Add(string.Format("Source.{0} = {1}.{2}", QuoteName(srcCrc[i].Column.Name), QuoteName(TargetAlias.Table.Name), QuoteName(trgCrc[i].Column.Name)));
				    }
				}

                for (int j = 0; j < colList.Count; j++)
                    setList.Add(string.Format("{0} = (SELECT {1} FROM {2} Source WHERE {3})", QuoteName(valueList[j]), QuoteName(colList[j]), QuoteName(SourceAlias.Table.Name), EcoSupport.SeparateStringCollection(joinList, " AND ", "","")));
				sql = string.Format("UPDATE {0} SET {1}", QuoteName(TargetAlias.Table.Name), EcoSupport.SeparateStringCollection(setList, ", ", "", ""));
			}
				// The discriminator filter applies to both branches.
				if (whereList.Count > 0)
                    sql += string.Format(" WHERE {0}", EcoSupport.SeparateStringCollection(whereList, " AND ", "", ""));
			Script.ExecuteSQL(sql);
		}
		
		#region IComparable Members

		public int CompareTo(object o)
		{
			// Comparing with any other type throws ArgumentException.
			if (o is TBoldMoveData)
				return this.Signature.CompareTo((o as TBoldMoveData).Signature);
			else
				throw new ArgumentException("Cannot compare types");
		}

		#endregion
	}
}
