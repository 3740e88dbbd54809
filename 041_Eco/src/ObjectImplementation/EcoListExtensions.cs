namespace Eco.ObjectImplementation
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Helpers on the typed member lists of generated code.
    /// </summary>
    public static class EcoListExtensions
    {
        /// <summary>
        /// The items of the list in the order the comparison gives (a stable sort: equal items keep
        /// their order); the list itself is not changed.
        /// </summary>
        public static List<T> Sort<T>(this IEcoList<T> list, Comparison<T> comparison)
        {
            List<T> result = new List<T>(list);
            List<KeyValuePair<int, T>> keyed = new List<KeyValuePair<int, T>>(result.Count);
            for (int i = 0; i < result.Count; i++)
                keyed.Add(new KeyValuePair<int, T>(i, result[i]));
            keyed.Sort((a, b) =>
            {
                int c = comparison(a.Value, b.Value);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            for (int i = 0; i < keyed.Count; i++)
                result[i] = keyed[i].Value;
            return result;
        }
    }
}
