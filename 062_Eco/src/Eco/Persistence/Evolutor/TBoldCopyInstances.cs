/*
 * Copies the rows of one class from a source table into a target table with a single INSERT ...
 * SELECT statement. Execute pairs target columns (valueList) with selected expressions (colList)
 * in matching order: first the common key columns, then the discriminator columns both tables
 * share, then each column of the chained TBoldMoveData operations. Their source tables join into
 * FROM on the key each shares with the source. Source rows are limited to the target class through
 * discriminator values.
 */
using System;
using System.Collections.Generic;
using Eco.Persistence.ORMapping;
using Eco.Support;

namespace Eco.Persistence.Evolutor
{
	public class TBoldCopyInstances: TBoldTwoTableOperation
	{
		public string ExpressionName {get; private set;}
		
		public ClassDefinition TargetClassDef {get; private set;}
		
		public TBoldMoveData MoveData { get; set; }

		public TBoldCopyInstances(TBoldDataBaseEvolutorScript script, string expressionName, AliasDefinition sourceAlias, AliasDefinition targetAlias, ClassDefinition targetClassDef): base(script, sourceAlias, targetAlias)
		{
			ExpressionName = expressionName;
			TargetClassDef = targetClassDef;
		}

		/// <summary>
		/// Appends an equality condition for each discriminator of the alias that has a value for
		/// the target class; a discriminator without a value adds nothing, so that column does not
		/// restrict rows. The value is written into the SQL as-is, without quoting.
		/// </summary>
		public void Execute_AddTypeDiscriminatorConditions(AliasDefinition Alias, IList<string> WhereConds)
		{
			foreach (DiscriminatorImplementation di in Alias.Discriminators)
			{
				//Se om vi skall begränsa värdena som skall kopieras enligt typdiskriminatorn
				DiscriminatorValue dv = TargetClassDef.GetValueForDiscriminator(di.Discriminator);
				if (dv != null)
				{
                    WhereConds.Add(QuoteName(Alias.Table.Name) + "." + QuoteName(di.ColumnRef.Column.Name) + "=" + dv.Value);
				}							
			}
		}
		
		public void Execute()
		{
			Script.Comment("Add Instances of class {0} to table {1}", this.ExpressionName, TargetAlias.Table.Name);
			List<string> colList = new List<string>();
			List<string> valueList = new List<string>();
			
			List<string> fromList = new List<string>();
			List<string> whereList = new List<string>();

			fromList.Add(QuoteName(SourceAlias.Table.Name));
			// Both key column lists come from the same common key, and the i-th source key column
			// feeds the i-th target key column.
			KeyDefinition kes = SourceAlias.FindCommonKey(TargetAlias);
			ColumnReferenceCollection srcCrc = SourceAlias.Keys[kes.Name].KeyColumns;
			ColumnReferenceCollection targetCrc = TargetAlias.Keys[kes.Name].KeyColumns;
			
			for (int i = 0; i < srcCrc.Count; i++)
			{
				colList.Add(QuoteName(SourceAlias.Table.Name) + "." + QuoteName(srcCrc[i].Column.Name));
			}
			for (int i = 0; i < targetCrc.Count; i++)
			{
				valueList.Add(QuoteName(targetCrc[i].Column.Name));
			}

            foreach (DiscriminatorImplementation tdi in TargetAlias.Discriminators)
            {
                // Discriminators are matched by name, and a target discriminator with no source
                // counterpart gets no column in the insert.
                DiscriminatorImplementation sdi = SourceAlias.Discriminators[tdi.Discriminator.Name];
                if (sdi != null)
                {
                    valueList.Add(QuoteName(tdi.ColumnRef.Column.Name));
                    string s3 = QuoteName(SourceAlias.Table.Name) + "." + QuoteName(sdi.ColumnRef.Column.Name);
                    if (sdi.ColumnRef.Column.Name != tdi.ColumnRef.Column.Name)
                        s3 += " AS " + QuoteName(tdi.ColumnRef.Column.Name);
                    colList.Add(s3);
                }
            }

			Execute_AddTypeDiscriminatorConditions(SourceAlias, whereList);
			TBoldMoveData md = MoveData;
			while (md != null)
			{
                Script.Comment("Move data from {0}.{1} to {2}.{3} (Target class: {4})", md.SourceAlias.Table.Name, md.SourceColumn, md.TargetAlias.Table.Name, md.TargetColumn, md.TargetClassDef.Name);
				string s2;
				// A source table joins the FROM list only once, so later moves from the same table
				// only add columns.
				if (fromList.IndexOf(QuoteName(md.SourceAlias.Table.Name)) == -1)
				{
					Execute_AddTypeDiscriminatorConditions(md.SourceAlias, whereList);
					fromList.Add(QuoteName(md.SourceAlias.Table.Name));
					kes = this.SourceAlias.FindCommonKey(md.SourceAlias);
					srcCrc = this.SourceAlias.Keys[kes.Name].KeyColumns;
					ColumnReferenceCollection trgc = md.SourceAlias.Keys[kes.Name].KeyColumns;
					for (int i = 0; i < srcCrc.Count; i++)
						whereList.Add(string.Format("{0}.{1} = {2}.{3}", QuoteName(SourceAlias.Table.Name), QuoteName(srcCrc[i].Column.Name), QuoteName(md.SourceAlias.Table.Name), QuoteName(trgc[i].Column.Name)))
;
				}
				s2 = QuoteName(md.SourceAlias.Table.Name) + "." + QuoteName(md.SourceColumn);
				// An alias is added only when the names differ, ignoring case; for example, moving
				// Name to Title selects S.Name AS Title (quoting omitted).
				if (!EcoSupport.CaseIndependentEqual(md.SourceColumn, md.TargetColumn))
					s2 += " AS " + QuoteName(md.TargetColumn);
				colList.Add(s2);
				valueList.Add(QuoteName(md.TargetColumn ));
				md = md.AlsoMoveData;
			}

            string sql = "INSERT INTO {0} ({1}) SELECT {2} FROM {3}";


            sql = string.Format(sql, QuoteName(TargetAlias.Table.Name), EcoSupport.SeparateStringCollection(valueList, ", ", "", ""), EcoSupport.SeparateStringCollection(colList, ", ", "", ""),
                EcoSupport.SeparateStringCollection(fromList, ", ", "", ""));

            // Example with quoting omitted: INSERT INTO T (ID, Title) SELECT S.ID, S.Name AS Title
            // FROM S WHERE S.TYPE=3.
            if (whereList.Count > 0)
                sql += EcoSupport.SeparateStringCollection(whereList, " AND ", " WHERE ", "");

            Script.ExecuteSQL(sql);
		}
	}

}
