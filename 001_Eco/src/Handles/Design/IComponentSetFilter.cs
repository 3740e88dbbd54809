/*
 * Single-method predicate: Allow returns whether the given component passes.
 */
namespace Eco.Handles.Design
{
	using System.ComponentModel;
	
	public interface IComponentSetFilter
	{
		bool Allow(IComponent component);
	}
}
