using System.Web.UI;
using System.Web.UI.WebControls;

namespace Eco.Web.UI.WebControls
{
	#region class EcoSpaceManagerIDConverter

	/// <summary>
	/// Class used to convert a string to a EcoSpaceManager ID string.
	/// </summary>
	public sealed class EcoSpaceManagerIDConverter : ControlIDConverter
	{
		/// <summary>
		/// Indicates whether the specified standard values object can
		/// be enumerated using GetStandardValues.
		/// </summary>
		override protected bool FilterControl(Control control)
		{
			// Only EcoSpaceManager controls are offered as values, on top of the base filter.
			return base.FilterControl(control) && control is EcoSpaceManager;
		}
	}

	#endregion
}
