using System.ComponentModel;

namespace Eco.Handles
{
	/// <summary>
	/// Base of every object space. It is a component, so an object space can be sited on a designer
	/// surface, and it is the type that EcoSpaceTypeName settings are resolved against.
	/// </summary>
	public abstract class EcoSpaceBase : Component
	{
	}
}
