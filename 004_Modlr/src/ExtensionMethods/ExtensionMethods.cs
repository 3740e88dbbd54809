using System;
using System.Collections.Generic;

namespace ExtensionMethods
{
    /// <summary>
    /// Helpers the layouts call as extension methods.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// The elements ordered by a comparison of two of them (negative: a before b); the order
        /// of equal elements is kept.
        /// </summary>
        public static IEnumerable<T> OrderBy<T>(this IEnumerable<T> source, Func<T, T, int> comparison)
        {
            var list = new List<T>(source);
            var indexed = new List<KeyValuePair<int, T>>();
            for (int i = 0; i < list.Count; i++)
                indexed.Add(new KeyValuePair<int, T>(i, list[i]));
            indexed.Sort((a, b) => { int c = comparison(a.Value, b.Value); return c != 0 ? c : a.Key.CompareTo(b.Key); });
            return indexed.ConvertAll(kv => kv.Value);
        }
    }
}
