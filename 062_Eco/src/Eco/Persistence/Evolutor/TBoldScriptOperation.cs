/*
 * Base for evolution operations: keeps the owning script and quotes identifiers through that
 * script's SQL config.
 */
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Evolutor
{
	public class TBoldScriptOperation
	{
		protected TBoldDataBaseEvolutorScript Script { get; private set; }

		public TBoldScriptOperation(TBoldDataBaseEvolutorScript script)
			: base()
		{
			Script = script;
		}

		protected string QuoteName(string name)
		{
			return Script.SQLDataBaseConfig.QuoteName(name);
		}
	}
}
