using Eco.Handles.Design;

namespace Eco.Persistence.Design
{
	/// <summary>
	/// The persistence mapper creators of ContextComponents.xml, offered when the designer was invoked from a
	/// PersistenceMapperProvider (the mapper's other host besides the EcoSpace).
	/// </summary>
	public class PMapperCreatorHandlerPMP : PMapperCreatorHandler
	{
		public static void IDERegister()
		{
			CreatorManager.CreatorHandlerList.Add(new PMapperCreatorHandlerPMP());
		}

		protected override bool ValidHotspot(DesignerData designerData)
		{	return designerData.InvokingComponent is PersistenceMapperProvider;	}
	}
}
