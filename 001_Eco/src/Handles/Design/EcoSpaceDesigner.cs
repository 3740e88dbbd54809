using System.ComponentModel;

namespace Eco.Handles.Design
{
	/// <summary>
	/// The root designer of an EcoSpace (DefaultEcoSpace names it): its tray shows the EcoSpace tools.
	/// </summary>
	public class EcoSpaceDesigner : EcoDesigner
	{
		protected internal override IComponent DesignedComponent
		{
			get { return Component; }
		}

		protected internal override DesignerTypes DesignerType()
		{
			return DesignerTypes.EcoSpace;
		}

		protected override string LabelCaption()
		{
			return Component.Site != null ? Component.Site.Name : Component.GetType().Name;
		}
	}
}
