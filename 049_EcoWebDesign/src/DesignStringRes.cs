/*
 * Fetches a string by key through the base StringResources.GetString, passing this class's type.
 */
using Eco.Globalization;

namespace Eco.Web.Design
{
    public sealed class DesignStringRes : StringResources
    {
        internal static string InternalGetString(string key)
        {
            return StringResources.GetString(typeof(DesignStringRes), key);
        }
    }
}
