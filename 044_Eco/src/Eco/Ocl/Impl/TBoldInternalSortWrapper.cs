using System.Collections.Generic;
using Units;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Orders sort entries by their keys, key by key (BoldOclEvaluator.CompareElements).
	/// </summary>
	public class TBoldInternalSortWrapper : IComparer<TBoldOCLSortClass>
	{
		public int Compare(TBoldOCLSortClass x, TBoldOCLSortClass y)
		{
			if (ReferenceEquals(x, y))
				return 0;
			return BoldOclEvaluator.CompareElements(x.SortArg, y.SortArg);
		}
	}
}
