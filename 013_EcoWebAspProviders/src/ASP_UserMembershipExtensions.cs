using System.Web.Security;
using Eco.Services;

namespace Eco.Web.AspProviders
{
	/// <summary>
	/// ASP_User as the framework's MembershipUser (the generated class has no System.Web in it).
	/// </summary>
	public static class ASP_UserMembershipExtensions
	{
		public static MembershipUser ConvertToMembershipUser(this ASP_User u)
		{
			// The first argument is the provider name the framework record reports; it must match the
			// name the membership provider is registered under. The object's external id is the
			// provider user key, so a caller can find this stored account again from the record.
			return new MembershipUser("EcoMembershipProvider", u.Name, EcoServiceHelper.GetExternalIdService(u).IdForObject(u), u.Email, u.PasswordQuestion, u.Comment, u.IsApproved, u.IsLockedOut, u.CreationDate, u.LastLoginDate, u.LastActivityDate, u.LastPasswordChangedDate, u.LastLockedOutDate);
		}
	}
}
