 
/*
 * Reads the PMappers section of ContextComponents.xml in the bin directory. Only when the invoking
 * component is an EcoSpace does it add one creator node descriptor for each meta creator type.
 */
namespace Eco.Handles.Design
{
	public class PMapperCreatorHandler : CreatorHandler
	{
		protected override string Filename { get { return BinDir + @"\ContextComponents.xml"; } }
		protected override string TopNodename { get { return "PMappers"; } }

		protected virtual bool ValidHotspot(DesignerData designerData)
		{    return designerData.InvokingComponent is Eco.Handles.EcoSpace;	    }

		public override void RefreshCreatorTree(DesignerData designerData)
		{
			if(!ValidHotspot(designerData))
				return;

			foreach(MetaCreatorType mmc in CreatorGroup.MetaCreatorTypeList)
			{	CreatorNodeDescriptor cnd = new CreatorNodeDescriptor(); cnd.MetaCreatorTypeList.Add(mmc);	this.CreatorGroup.CreatorDescriptorList.Add(cnd);	}
		}
	}
}
