using Eco.ObjectRepresentation;

namespace Eco.ExtensionMethods.ObjectRepresentation
{
	/// <summary>
	/// Typed service lookup on a service provider.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>The service registered for T, or null when there is no provider or no such service.</summary>
		public static T GetEcoService<T>(this IEcoServiceProvider serviceProvider) where T : class
		{
			if (serviceProvider == null)
				return null;
			return serviceProvider.GetEcoService<T>();
		}
	}
}
