/*
 * Toolbox command that builds the OR mapping from the mapper's new mapping provider, serializes it
 * to XML, and adds it as a new text file beside the owning project file. The mapper is resolved
 * silently, so a missing or unsupported mapper yields only the generic no-mapper message. The type
 * system is resolved first, so its failures surface before the mapper check.
 */
using System.Globalization;
using System.IO;
using Eco.Handles.Design;
using Eco.Ide;
using Eco.Persistence.Configuration;
using Eco.Persistence.ORMapping;

namespace Eco.Persistence.Design
{
	[System.Drawing.ToolboxBitmap(typeof(GenerateDefaultMappingXmlTool), 
		 "Eco.Persistence.Design.GenerateDefaultMappingXmlTool.bmp")]
	public class GenerateDefaultMappingXmlTool : DBToolBase
	{
		public override string GetCaption() 
		{
			return PersistenceStringRes.sEcoToolGenerateDefaultMappingXmlHint;
		}

		protected override string GetMessageCaption()
		{
            return PersistenceStringRes.sOperationGenerateMappingXml;
		}

		protected override void DoExecute(ExecuteArgs executeArgs)
		{
			IIdeService ideService = (IIdeService)EcoIdeIntegration.GetService(typeof(IIdeService));
			IIdeProject ideProject = ideService.GetOwningProject(executeArgs.ServiceProvider);
			var tss = GetTypeSystemService(executeArgs);
			PersistenceMapperDb persistenceMapperDb = GetPersistenceMapper(executeArgs, PersistenceStringRes.sOperationGenerateMappingXml, true);
			if (persistenceMapperDb != null)
			{
                IORMappingProvider mappingProvider = persistenceMapperDb.EffectiveNewMappingProvider;
			    // Unlike the old-provider initializations in the other tools, this call passes the
			    // type system and true, and Mapping is read immediately afterwards.
			    mappingProvider.Initialize(tss.TypeSystem, null, persistenceMapperDb.SqlDatabaseConfig,true );
                ORMappingXmlGenerator mappingXmlGenerator = new ORMappingXmlGenerator();
                string mappingXml = mappingXmlGenerator.GenerateMappingXmlString(mappingProvider.Mapping);
                string dbProjectFileName = ideProject.FileName;
				string directory = Path.GetDirectoryName(dbProjectFileName);
				string fileTitle = Path.GetFileNameWithoutExtension(dbProjectFileName);
                string mappingXmlFileName = Path.Combine(directory, fileTitle) + "OrMapping.xml";
				// Picks the first file name the project does not already contain. For Shop.csproj
				// it tries ShopOrMapping.xml, then ShopOrMapping1.xml, then ShopOrMapping2.xml,
				// and so on.
				int count = 1;
				while (ideProject.ContainsFile(mappingXmlFileName))
				{
                    mappingXmlFileName = Path.Combine(directory, fileTitle) + string.Format(CultureInfo.InvariantCulture, "OrMapping{0}.xml", count++);
				}
				ideProject.AddNewTextFile(mappingXmlFileName,
                                          mappingXml);
			}
			else
			{
				MessageHelper.AddErrorMessage(PersistenceStringRes.sNoPMapper);
			}
		}

	}
}
