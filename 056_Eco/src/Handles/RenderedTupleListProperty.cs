namespace Eco.Handles
{
	/// <summary>
	/// The value of a rendered tuple's property that shows a nesting: its rows as a RenderedList.
	/// </summary>
	public sealed class RenderedTupleListProperty
	{
	}
}
