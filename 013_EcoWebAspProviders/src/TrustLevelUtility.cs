using System.Web;

namespace Eco.Web.Providers
{
	/// <summary>
	/// The trust level the ASP.NET application runs at: the highest level whose
	/// AspNetHostingPermission the code is granted.
	/// </summary>
	public static class TrustLevelUtility
	{
		public static AspNetHostingPermissionLevel TrustLevel
		{
			get
			{
				foreach (AspNetHostingPermissionLevel level in new[] {
					AspNetHostingPermissionLevel.Unrestricted, AspNetHostingPermissionLevel.High,
					AspNetHostingPermissionLevel.Medium, AspNetHostingPermissionLevel.Low, AspNetHostingPermissionLevel.Minimal })
				{
					try
					{
						new AspNetHostingPermission(level).Demand();
						return level;
					}
					catch (System.Security.SecurityException)
					{
					}
				}
				return AspNetHostingPermissionLevel.None;
			}
		}
	}
}
