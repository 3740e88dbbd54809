/*
 * Drops one table by running the drop query that the database configuration builds from the quoted
 * table name.
 */
namespace Eco.Persistence.Evolutor
{
	public class TBoldDropTable: TBoldScriptOperation
	{
		public string TableName { get; private set; } 
		
		public TBoldDropTable(TBoldDataBaseEvolutorScript script, string tableName): base(script)
		{
			this.TableName = tableName;
		}
		
		public void  Execute()
		{
			Script.Comment("Drop table {0}", TableName);
			Script.ExecuteSQL(Script.fSQLDataBaseConfig.GetDropTableQuery(QuoteName(TableName)));
		}
	}
}
