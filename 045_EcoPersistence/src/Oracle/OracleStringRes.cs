/*
 * Resolves strings by key through the inherited StringResources lookup, passing this class's type
 * to choose the resource set.
 */
using Eco.Globalization;
namespace Eco.Persistence.Oracle
{
	public sealed class OracleStringRes : StringResources
	{
		#region StringResources Members
		internal static string InternalGetString(string key)
		{
			return StringResources.GetString(typeof(OracleStringRes), key);
		}
		#endregion
	}
}
