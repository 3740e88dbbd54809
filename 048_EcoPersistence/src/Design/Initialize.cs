/*
 * Adds the database tools to the designer toolbox at IDE registration. GenerateDBTool,
 * ValidateModelTool, GenerateDefaultMappingXmlTool and SaveMappingInfoTool are always added, in
 * that order. EvolveDBTool is added second, but only when a feature service exists and its feature
 * check passes.
 */
using Eco.Handles.Design;
using Eco.Ide;

namespace Eco.Persistence.Design
{
    public static class Initialize
    {
        public static void IDERegister()
        {
            EcoSpaceDesignerToolbox.AddTool(new GenerateDBTool());
            IFeatureService service = EcoIdeIntegration.GetService(typeof(IFeatureService)) as IFeatureService;
            if (service != null && service.CheckFeature("ECOSQLPERSISTENCE"))
                EcoSpaceDesignerToolbox.AddTool(new EvolveDBTool());
            EcoSpaceDesignerToolbox.AddTool(new ValidateModelTool());
            EcoSpaceDesignerToolbox.AddTool(new GenerateDefaultMappingXmlTool());
            EcoSpaceDesignerToolbox.AddTool(new SaveMappingInfoTool());
        }
    }
}
