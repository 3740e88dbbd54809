/*
 * Adds a source and a target column name to the two-alias operation base, both set once at
 * construction; TBoldMoveData builds its column pairs on this.
 */
using Eco.Persistence.ORMapping;

namespace Eco.Persistence.Evolutor
{
	public class TBoldTwoColumnOperation: TBoldTwoTableOperation
	{
		public string SourceColumn { get; private set;}
		
		public string TargetColumn { get; private set; }
					
		public TBoldTwoColumnOperation(TBoldDataBaseEvolutorScript script, AliasDefinition sourceAlias, AliasDefinition targetAlias, string sourceColumn, string targetColumn): base(script, sourceAlias, targetAlias)
		{
			this.SourceColumn = sourceColumn;
			this.TargetColumn = targetColumn;
		}
	}
}
