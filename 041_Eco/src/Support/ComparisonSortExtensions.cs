using System;
using System.Collections.Generic;

namespace Eco.Support
{
    /// <summary>
    /// Sorting with a comparison (two items in, their order out) that gives the sorted items as a
    /// new list and leaves the source as it is.
    /// </summary>
    public static class ComparisonSortExtensions
    {
        public static List<T> Sort<T>(this T[] items, Comparison<T> comparison)
        {
            return OrderBy(items, comparison);
        }

        public static List<T> OrderBy<T>(this IEnumerable<T> items, Comparison<T> comparison)
        {
            List<T> result = new List<T>(items);
            result.Sort(comparison);
            return result;
        }
    }
}
