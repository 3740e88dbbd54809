/*
 * Adds one column of a mapped table to the database with ALTER TABLE, then creates each index
 * defined on that column alone. Errors from either step are written to the script as a comment
 * when the script is set to repair unsupervised; otherwise they propagate.
 */
using System;
using Eco.Persistence.ORMapping;

namespace Eco.Persistence.Evolutor
{
	public class TBoldAddColumn: TBoldScriptOperation
	{
		public ColumnDefinition ColumnDesc { get; private set; } 
		
		public TBoldAddColumn(TBoldDataBaseEvolutorScript script, ColumnDefinition columnDesc) : base(script)
		{
			this.ColumnDesc = columnDesc;
		}
		
		public void  Execute()
		{
			Script.Comment("Add column {0}.{1}", ColumnDesc.Table.SqlName, ColumnDesc.SqlName);
			try
			{
				Script.ExecuteSQL("ALTER TABLE " + Script.SQLDataBaseConfig.QuoteName(ColumnDesc.Table.SqlName) + " ADD " + DbMetaSupport.SqlForColumn(ColumnDesc, Script.SQLDataBaseConfig));
				for (int i = 0; i < ColumnDesc.Table.Indices.Count; i++)
				{
					IndexDefinition indexDef = ColumnDesc.Table.Indices[i];
					// The column is compared by reference, and indexes spanning several columns
					// are not created here.
					if (indexDef.Columns.Count == 1 && indexDef.Columns[0] == ColumnDesc)
					{
						Script.ExecuteSQL(DbMetaSupport.SqlForSecondaryIndex(indexDef, Script.SQLDataBaseConfig));
					}
				}
			}
			catch (Exception e)
			{
				if (Script.UnSupervisedTryToRepairOnScript)
					Script.Comment("Failed Add column:{0}", e.Message);
                else
					throw ;
			}

		}
	}
}
