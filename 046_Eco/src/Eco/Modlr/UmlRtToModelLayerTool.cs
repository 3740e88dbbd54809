using Eco.Handles.Design;
using Eco.ModelLayer;
using Eco.Services;

namespace Eco.Modlr
{
    /// <summary>
    /// The EcoSpace designer's tool that brings the designed EcoSpace's model (its type system) into
    /// the model open in the editor pane; packages of the same name are replaced (UmlRtToModelLayer).
    /// </summary>
    public class UmlRtToModelLayerTool : EcoToolButtonBase
    {
        private EcoModelLayerSpace _es;

        public UmlRtToModelLayerTool(EcoModelLayerSpace es)
        {
            _es = es;
        }

        public override string GetCaption()
        {
            return "Copy the model to the open model editor";
        }

        public override void Execute(ExecuteArgs executeArgs)
        {
            ITypeSystemService typeSystemService = IdeHelper.GetTypeSystemServiceForFirstClass(true, executeArgs.ServiceProvider,
                                                                executeArgs.TypeResolutionService, false);
            if (_es != null && typeSystemService != null)
                new UmlRtToModelLayer().ConvertModel(typeSystemService, _es);
        }

        /// <summary>The tool lets go of the model space it was made for.</summary>
        public void CleanForFree()
        {
            _es = null;
        }
    }
}
