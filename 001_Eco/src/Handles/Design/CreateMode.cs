namespace Eco.Handles.Design
{
	/// <summary>
	/// Specifies the create mode for a control extender provider:
	/// <list type="bullet">
	///		<item>
	///			<description>Clicked: When the control was placed on a form by a user clicking the form</description>
	///		</item>
	///		<item>
	///			<description>Dragged: When the control was placed on the form by the user dragging a control</description>
	///		</item>
	/// </list>
	/// </summary>
	public enum CreateMode
	{
		Clicked,
		Dragged
	}
}
