/*
 * Creates one table from its definition with CREATE TABLE, then issues a separate statement for
 * each index that is not primary. Nothing here catches errors, so any failure propagates to the
 * caller.
 */
using Eco.Persistence.ORMapping;

namespace Eco.Persistence.Evolutor
{
	public class TBoldAddTable: TBoldScriptOperation
	{
		public TableDefinition TableDescr { get; private set; }
		
		public TBoldAddTable(TBoldDataBaseEvolutorScript script, TableDefinition tableDescr): base(script)
		{
			this.TableDescr = tableDescr;
		}
		
		public void  Execute()
		{
			Script.Comment("Add table {0}", TableDescr.SqlName);
			Script.ExecuteSQL(DbMetaSupport.SqlForCreateTable(TableDescr, Script.SQLDataBaseConfig));
			for (int i = 0; i < TableDescr.Indices.Count; i++)
			{
				IndexDefinition indexDef = TableDescr.Indices[i];
				if (! indexDef.IsPrimary)
				{
					Script.ExecuteSQL(DbMetaSupport.SqlForSecondaryIndex(indexDef, Script.SQLDataBaseConfig));
				}
			}
		}
	}
}
