namespace Eco.Handles.Design
{
	using System.ComponentModel;
	
	/// <summary>
	/// Summary description for IComponentFilter.
	/// </summary>
	public interface IComponentFilter
	{
		bool CheckFilter(IComponent component);
	}
}
