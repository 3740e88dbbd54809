/*
 * Deletes the rows of one class from its table, restricted by each table discriminator that has a
 * value for that class. When no matched value is non-final, or any discriminator lacks a value, a
 * warning comment is written, but the DELETE still runs.
 */
using System;
using System.Text;
using Eco.Persistence.ORMapping;

namespace Eco.Persistence.Evolutor
{
	public class TBoldDeleteInstances: TBoldTableOperation
	{
		public ClassDefinition ClassDef { get; private set; }
		
		public TBoldDeleteInstances(TBoldDataBaseEvolutorScript script, ClassDefinition classDef, AliasDefinition alias): base(script, alias)
		{
			this.ClassDef = classDef;
		}
		
		public void  Execute()
		{
			Script.Comment("Delete instances of {0} from table {1}", ClassDef.Name, Alias.Table.Name);
			System.Text.StringBuilder s = new System.Text.StringBuilder(String.Format("DELETE FROM {0}", QuoteName(Alias.Table.Name)));
			bool allFullyDiscriminated = false;
			bool hasInsufficientDiscriminators = false;
			// With no discriminators, the statement has no WHERE clause and removes every row of
			// the table.
			if (Alias.Discriminators.Count > 0)
			{
				string prefix = " WHERE ";
				foreach (DiscriminatorImplementation di in Alias.Discriminators)
				{
					DiscriminatorValue dv = ClassDef.GetValueForDiscriminator(di.Discriminator);
					if (dv != null)
					{
						s.Append(prefix);
						// Stays true once any matched value is not final.
						allFullyDiscriminated = allFullyDiscriminated || !dv.IsFinal;
						s.AppendFormat("{0}={1}", QuoteName(di.ColumnRef.Column.Name), dv.Value);
						prefix = " AND ";
					}
					else
					{
						hasInsufficientDiscriminators = true;
					}
				}
			}
			if (!allFullyDiscriminated || hasInsufficientDiscriminators)
			{
				Script.Comment("Deleting instances of {0} from table {1} with insufficient discriminators. Please inspect manually!!!", ClassDef.Name,
					Alias.Table.Name);
			}
			Script.ExecuteSQL(s.ToString());
		}
	}
	/// <summary>
	/// Base for operations that read from one alias and write to another; holds both aliases.
	/// </summary>
	public class TBoldTwoTableOperation: TBoldScriptOperation
	{
		public AliasDefinition SourceAlias { get; private set; }
		
		public AliasDefinition TargetAlias { get; private set; }

        public TBoldTwoTableOperation(TBoldDataBaseEvolutorScript script, AliasDefinition sourceAlias, AliasDefinition targetAlias): base(script)
		{
			this.SourceAlias = sourceAlias;
			this.TargetAlias = targetAlias;
		}
	}
}
