using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// One element of a list being sorted by an order iterator, with its sort keys.
	/// </summary>
	public class TBoldOCLSortClass
	{
		public IElement SortObj { get; set; }

		/// <summary>
		/// The sort keys, most significant first; a SortElement carries its direction.
		/// </summary>
		public List<IElement> SortArg { get; set; }
	}
}
