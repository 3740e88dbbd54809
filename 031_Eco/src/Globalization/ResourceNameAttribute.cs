using System;
using System.Reflection;
using System.Resources;

namespace Eco.Globalization
{
	/// <summary>
	/// Name of the resource.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResourceNameAttribute : Attribute
	{
		#region Constructors

		/// <summary>
		/// Create the name of a resource.
		/// </summary>
		/// <param name="resourceName">The name and full namespace of the .resource file.</param>
		public ResourceNameAttribute(string resourceName)
		{
			// The name is passed to ResourceManager as its base name, which means the manifest
			// name without the culture or the .resources extension.
			this.resourceName = resourceName;
		}

        #endregion

        #region Properties

        /// <summary>
        /// Belonging resource.
        /// </summary>
        public string ResourceName
        {
            get
            {
                return resourceName;
            }
        }

        #endregion

        #region Private Fields

		private string resourceName;

		#endregion
	}
}
