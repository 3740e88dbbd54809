namespace Eco.Handles.Design
{
	/// <summary>
	/// The designer OclPSHandle names: a rooted handle's designer.
	/// </summary>
	public class OclPSHandleDesigner : RootedHandleDesigner
	{
	}
}
