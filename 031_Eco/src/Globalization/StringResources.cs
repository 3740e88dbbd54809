using System.Resources;

namespace Eco.Globalization
{
	/// <summary>
	/// A static shortcut to ResManager.GetString with the same fallbacks.
	/// </summary>
	public abstract class StringResources
	{
        /// <summary>
        /// Get a resource string.
        /// </summary>
        /// <param name="classType">The you requesting the string.</param>
        /// <param name="key">Key in the resource file (*.resx).</param>
        /// <returns>The string from the resource files, or if not found,
        /// either <code>[key - namespace]</code> or something from the C# code.</returns>
		public static string GetString(object classType, string key)
		{
            return ResManager.GetString(classType, key);
		}
	}
}
