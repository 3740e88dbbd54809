using System.ComponentModel.Design;

namespace Eco.Handles.Design
{
	/// <summary>
	/// The designer RootHandle (and ReferenceHandle) names: Create default columns. A root handle links
	/// to no other handle, so a removed component needs no clearing.
	/// </summary>
	public class RootHandleDesigner : HandlesDesigner
	{
		internal override void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
		}
	}
}
