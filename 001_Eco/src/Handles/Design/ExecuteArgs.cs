using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Eco.Handles;
namespace Eco.Handles.Design
{
	/// <summary>
	/// Handle some info regarding a create call from the EcoSpaceDesigner feature. 
	/// </summary>
  public class ExecuteArgs
  {
    readonly IServiceProvider m_ServiceProvider;
    readonly IComponent m_Component;
    readonly ITypeResolutionService m_TypeResolutionService;

		/// <summary>
		/// Constructor
		/// </summary>
    public ExecuteArgs(IServiceProvider serviceProvider,IComponent component,ITypeResolutionService typeResolutionService)
    {
      m_ServiceProvider=serviceProvider;
      m_Component=component;
      m_TypeResolutionService=typeResolutionService;
      // The version check runs every time arguments are built, before any tool executes.
      EcoSpaceDesignerForm.WarnIncompatibleVersions(component);
    }
		/// <summary>
		/// A ServiceProvider instance that is available when executing a tool.
		/// </summary>
		public IServiceProvider ServiceProvider
		{
			get { return m_ServiceProvider; }
		}
		/// <summary>
		/// The IComponent instance.
		/// </summary>
    public IComponent Component
    {
      get{return m_Component;}
    }
		/// <summary>
		/// A TypeResolutionService instance that is available when executing a tool.
		/// </summary>
    public ITypeResolutionService TypeResolutionService
    {
      get{return m_TypeResolutionService;}
    }
		/// <summary>
		/// The EcoSpace instance passed to the IEcoSpaceDesignerTool during execution.
		/// </summary>
    public EcoSpace EcoSpace
    {
      // Null when the component is not an EcoSpace.
      get{return Component as EcoSpace;}
    }
  }
}
