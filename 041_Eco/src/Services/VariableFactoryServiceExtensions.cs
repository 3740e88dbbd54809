using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services
{
	/// <summary>
	/// Shorter forms of the variable factory's calls.
	/// </summary>
	public static class VariableFactoryServiceExtensions
	{
		/// <summary>An empty list of objects of the class that holds each object once.</summary>
		public static IObjectList CreateTypedObjectList(this IVariableFactoryService factory, IClass umlClass)
		{
			return factory.CreateTypedObjectList(umlClass, false);
		}
	}
}
