namespace Eco.Handles.Design
{
	/// <summary>
	/// The designer ExpressionHandle names: a rooted handle's designer (Create default columns; clears
	/// links to removed components).
	/// </summary>
	public class ExpressionHandleDesigner : RootedHandleDesigner
	{
	}
}
