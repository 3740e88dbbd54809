/*
 * Registers a creator handler for the designer. When the designer is invoked from a
 * PersistenceMapperDb, it looks up the creator type whose filter matches that mapper's full type
 * name and adds it to the creator group as one node descriptor. Any other invoking component, or a
 * name with no match, adds nothing.
 */
using Eco.Handles.Design;

namespace Eco.Persistence.Design
{
	public class ConnectionsCreatorHandler : CreatorHandler
	{
		public static void IDERegister()
		{
			CreatorManager.CreatorHandlerList.Add(new ConnectionsCreatorHandler());
		}

        protected override string Filename
		{
			get { return BinDir + "\\ContextComponents.xml"; }
		}

        protected override string TopNodename
		{
			get { return "Connections"; }
		}

        public override void RefreshCreatorTree(DesignerData designerData)
		{
			PersistenceMapperDb persistenceMapperDb = designerData.InvokingComponent as PersistenceMapperDb;
			if (persistenceMapperDb == null)
				return;

			string filter = persistenceMapperDb.GetType().ToString();

			MetaCreatorType metaCreatorType = CreatorGroup.GetMetaCreatorTypeByFilter(filter);
			if (metaCreatorType != null)
			{
				CreatorNodeDescriptor nodeDescriptor = new CreatorNodeDescriptor();
				nodeDescriptor.MetaCreatorTypeList.Add(metaCreatorType);
				CreatorGroup.CreatorDescriptorList.Add(nodeDescriptor);
			}	
		}
	}
}
