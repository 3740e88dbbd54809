using System.Security.Principal;

namespace NorviRen.ASPNETIdentity.core
{
	public static class IdentityExtensions
	{
		/// <summary>
		/// Return the user id
		/// </summary>
		/// <param name="identity"></param>
		/// <returns></returns>
		public static string GetUserId(this IIdentity identity)
		{
            // Both extensions return identity.Name, so the id and the user name are the same value
            // here.
            return (identity.Name);
		}

		/// <summary>
		/// Return the user name
		/// </summary>
		/// <param name="identity"></param>
		/// <returns></returns>
		public static string GetUserName(this IIdentity identity)
		{
            return (identity.Name);
		}
	}
}
