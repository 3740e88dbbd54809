namespace Eco.Handles.Design
{
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms.Design;
	using System.Windows.Forms;
	
	using Eco.Ide;
	using WinForm = Eco.WinForm;
	using Handles = Eco.Handles;
	using Services = Eco.Services;
	using System.Collections.Generic;
	
	/// <summary>
	/// Summary description for DesignerData.
	/// </summary>
	public class DesignerData
	{
		/// <summary>
		/// Captured once at construction; later selection changes do not update it.
		/// </summary>
		private IComponent m_InvokingComponent;
		
		/// <summary>
		/// Invoking Component
		/// </summary>
		public IComponent InvokingComponent
		{
			get { return m_InvokingComponent; }
		}

		private IDesignerHost m_Host;

		/// <summary>Initializes a new instance of the DesignerData class.</summary>
		public DesignerData(IDesignerHost host)
		{
			m_Host = host;
			ISelectionService selectionService = (ISelectionService) Host.GetService(typeof (ISelectionService));

			if (selectionService != null)
			{
				m_InvokingComponent = selectionService.PrimarySelection as IComponent;
			}

		}

		/// <summary>
		/// The host of the active designer
		/// </summary>
		public IDesignerHost Host
		{
			get { return m_Host; }
		}

		/// <summary>
		/// Change service for designer
		/// </summary>
		public IComponentChangeService ChangeService
		{
			// Looked up on every access, so it may be null if the host offers no change service.
			get { return (IComponentChangeService) Host.GetService(typeof (IComponentChangeService)); }
		}

		/// <summary>
		/// Select the invoking component
		/// </summary>
		public void SelectInvokingComponent()
		{
			ISelectionService selectionService = (ISelectionService) Host.GetService(typeof (ISelectionService));

			if (selectionService != null)
			{
				List<IComponent> invokers = new List<IComponent>();
				invokers.Add(InvokingComponent);

				selectionService.SetSelectedComponents(invokers);
			}
		}
	}
}
