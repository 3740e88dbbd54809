using System.Web;
using System.Web.UI;
using Eco.Handles;
using System.Security.Permissions;

namespace Eco.Web.UI.WebControls
{
	#region class EcoSpaceManagerBuilder

	/// <summary>
	/// Used control for translate declarative syntax for control.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Medium)]
	public sealed class EcoSpaceManagerBuilder : System.Web.UI.ControlBuilder
	{
		/// <summary>
		/// Determines if white space literals are allowed.
		/// </summary>
		public override bool AllowWhitespaceLiterals()
		{
			// Whitespace between child tags in the markup is not turned into literal controls.
			return false;
		}
	}

	#endregion
}
