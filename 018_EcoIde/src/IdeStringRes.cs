/*
 * Gives internal code a single lookup that passes this class's type and a key to the inherited
 * GetString.
 */
using Eco.Interfaces;
using Eco.Handles;

namespace Eco.Ide
{
	public sealed class IdeStringRes : Eco.Globalization.StringResources
	{
		#region Inernal
		internal static string InternalGetString(string key) { return GetString(typeof(IdeStringRes), key); }
		#endregion
	}
}
