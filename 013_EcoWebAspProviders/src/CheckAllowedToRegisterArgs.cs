using System;
using Eco.Handles;

namespace Eco.Web.AspProviders
{
	/// <summary>
	/// Handed to EcoMembershipProvider.OnCheckAllowedToRegister before a user is created: the
	/// handler looks at the space and sets YesOkToAddNewUser when a new user may be added.
	/// </summary>
	public class CheckAllowedToRegisterArgs : EventArgs
	{
		public EcoSpace EcoSpace { get; set; }
		public bool YesOkToAddNewUser { get; set; }
	}
}
