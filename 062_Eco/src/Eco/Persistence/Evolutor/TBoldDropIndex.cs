/*
 * Queued operation that drops one index using the SQL the database config builds from the quoted
 * table and index names.
 */
using System;

namespace Eco.Persistence.Evolutor
{
	public class TBoldDropIndex : TBoldScriptOperation
	{
		public string IndexName { get; private set; }

		public string TableName { get; private set; }

		public TBoldDropIndex(TBoldDataBaseEvolutorScript script, string indexName, string tableName)
			: base(script)
		{
			IndexName = indexName;
			TableName = tableName;
		}

		public void Execute()
		{
			string lSqlCommand = Script.fSQLDataBaseConfig.GetDropIndexQuery(QuoteName(TableName), QuoteName(IndexName));
			// An empty or null query means the database cannot drop it, so only a comment is
			// written.
			if (String.IsNullOrEmpty(lSqlCommand))
			{
				Script.Comment("Wanted to Drop index {0} - but db does not allow it", IndexName);
			}
			else
			{
				Script.Comment("Drop index {0}", IndexName);
				Script.ExecuteSQL(lSqlCommand);
			}
		}
	}
}
