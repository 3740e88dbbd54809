using Eco.Services;

namespace Modlr.Plugins
{
	/// <summary>
	/// A plugin handed the OCL type service of each running model (PluginInfrastructure.ModelRTAccess),
	/// to add its own OCL operations to it.
	/// </summary>
	public interface IModlrPluginModelAccessOclType : IModlrPlugin
	{
		void RuntimeModelAccess(IOclTypeService oclTypeService);
	}
}
