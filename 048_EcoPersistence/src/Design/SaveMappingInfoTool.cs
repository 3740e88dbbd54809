/*
 * Toolbox command that stores the current model's mapping information in the database through the
 * mapper's SaveMappingInfo. The old mapping provider must be a DbMappingProvider, otherwise the
 * command throws. If the database already has that provider's mapping table, the user must choose
 * OK before anything is saved.
 */
using System;
using System.Windows.Forms;
using Eco.Handles.Design;
using Eco.Persistence.ORMapping;
using Eco.Services;

namespace Eco.Persistence.Design
{
	[System.Drawing.ToolboxBitmap(typeof(SaveMappingInfoTool), 
		 "Eco.Persistence.Design.SaveMappingInfoTool.bmp")]
	public class SaveMappingInfoTool : DBToolBase
	{
		public override string GetCaption() 
		{
			return PersistenceStringRes.sEcoToolSaveMappingInfoHint;
		}

		protected override string GetMessageCaption()
		{
			return PersistenceStringRes.sSaveMappingInfoCaption;
		}

		protected override void DoExecute(ExecuteArgs executeArgs)
		{
            // The type system is resolved before the mapper, so its failures surface first. With
            // no mapper, the method does nothing beyond the messages from GetPersistenceMapper.
            var tss = GetTypeSystemService(executeArgs);
			PersistenceMapperDb persistenceMapperDb = GetPersistenceMapper(executeArgs, PersistenceStringRes.sSaveMappingInfoCaption, false);
			if (persistenceMapperDb != null)
			{
			    DbMappingProvider dbMappingProvider = 
					persistenceMapperDb.EffectiveOldMappingProvider as DbMappingProvider;
				if (dbMappingProvider == null)
					throw new InvalidOperationException(PersistenceStringRes.sOldMappingProviderIsNotDb);
			    
				dbMappingProvider.Initialize(null, null, persistenceMapperDb.SqlDatabaseConfig , false);
				if (persistenceMapperDb.DatabaseHasTable(dbMappingProvider.EffectiveMappingTableName))
				{
					if (MessageBox.Show(PersistenceStringRes.sDatabaseContainsMappingTable1+"\n"+PersistenceStringRes.sDatabaseContainsMappingTable3,
						PersistenceStringRes.sSaveMappingInfoCaption, MessageBoxButtons.OKCancel,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
						return;
				}
				persistenceMapperDb.SaveMappingInfo(tss);
				MessageHelper.AddMessage(GetMessageCaption(),
										 PersistenceStringRes.sMappingInformationStored);

			}
		}
	}
}
