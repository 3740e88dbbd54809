/*
 * Drops one column using the query text that the database configuration builds from the quoted
 * table and column names. A null or empty query means the database cannot drop columns, so only a
 * comment is written and no SQL runs.
 */
using System;
using Eco.Persistence.ORMapping;

namespace Eco.Persistence.Evolutor
{
	public class TBoldDropColumn: TBoldScriptOperation
	{
        public string ColumnName { get; private set; }
        
        public string TableName { get; private set; }
        
        public TBoldDropColumn(TBoldDataBaseEvolutorScript script, string tableName, string columnName): base(script)
		{
			this.TableName = tableName;
			this.ColumnName = columnName;
		}
		
		public void  Execute()
		{
			string DropColumnQuery = Script.fSQLDataBaseConfig.GetDropColumnQuery(QuoteName(TableName), QuoteName(ColumnName));
			if (String.IsNullOrEmpty(DropColumnQuery))
			{
				Script.Comment("Wanted to Drop column {0}.{1} - but db does not support it", TableName, ColumnName);
			}
			else
			{
				Script.Comment("Drop column {0}.{1}", TableName, ColumnName);
				Script.ExecuteSQL(DropColumnQuery);
			}
		}
	}
}
