/*
 * Groups the descriptor, row and cell involved in a value change.
 */
using System;

namespace Eco.Handles
{
	public class ValueChangeArgs : EventArgs
	{
		public RenderedTuplePropertyDescriptor Descriptor;
		public RenderedTuple Row;
		public RenderedTupleProperty Cell;
	}
}
