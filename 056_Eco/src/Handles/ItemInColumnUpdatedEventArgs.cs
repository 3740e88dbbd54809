using System;

namespace Eco.Handles
{
	/// <summary>The row and cell of a column whose value has changed (RenderedTuplePropertyDescriptor.OnItemInColumnUpdated).</summary>
	public class ItemInColumnUpdatedEventArgs : EventArgs
	{
		public RenderedTuple Row { get; set; }
		public RenderedTupleProperty Cell { get; set; }
	}
}
