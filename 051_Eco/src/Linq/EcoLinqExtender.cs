using System.Linq;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.Handles;
using Eco.Services;
using System.Text.RegularExpressions;
using Eco.FrameworkImpl.Ocl;

namespace Eco.Linq
{
    /// <summary>
    /// Extension methods for ObjectSpace interface used for executing queries over database of objects from Eco.Services Library.
    /// </summary>
    public static class EcoLinqExtender
    {
        /// <summary>
        /// Creates query for database (so SELECT FROM WHERE).
        /// </summary>
        /// <typeparam name="T"> This is the type of objects, over which query should executed. </typeparam>
        /// <param name="sp"> This parameter represents the "this" value, so it is not used in code.</param>
        /// <returns> Query for database fetching. </returns>
        public static EcoQuery<T> PSQuery<T>(this IEcoServiceProvider sp) where T : class, IEcoObject
        {
            // InPS true marks the query to run against the persistence store rather than objects
            // already loaded in memory.
            return new EcoQuery<T>(sp) { InPS = true };
        }
        /// <summary>
        /// Creates query for collection in memory.
        /// </summary>
        /// <typeparam name="T"> This is the type of objects, over which query should executed. </typeparam>
        /// <param name="sp"> This parameter represents the "this" value, so it is not used in code.</param>
        /// <param name="context"> This parameter is in-memory list over which query should executed. </param>
        /// <returns> Query for database fetching. </returns>
        public static EcoQuery<T> PSQuery<T>(this IEcoServiceProvider sp, IEcoList<T> context) where T : class ,IEcoObject
        {
            // Wraps the given list as the query source, yet still sets InPS, so the list is
            // queried with persistence-store evaluation.
            return new EcoQuery<T>(context.AsIObjectList) { InPS = true};
        }
        /// <summary>
        /// Creates query for collection in memory.
        /// </summary>
        /// <typeparam name="T"> This is the type of objects, over which query should executed. </typeparam>
        /// <param name="sp"> This parameter represents the "this" value, so it is not used in code.</param>
        /// <returns> Query for database fetching. </returns>
        public static EcoQuery<T> MemQuery<T>(this IEcoServiceProvider sp) where T : class, IEcoObject
        {
            // Same source as PSQuery, but InPS false keeps evaluation over objects in memory.
            return new EcoQuery<T>(sp) { InPS = false };
        }
        /// <summary>
        /// Tests a string against an SQL LIKE pattern by converting it to a regular expression;
        /// matching is case-sensitive.
        /// </summary>
        public static bool SqlLike(this string s, string pattern)
        {
            // A new Regex is built on every call, so the pattern is converted again each time.
            var rx = new Regex(SymbolImplementationUtils.FixSQLRegExp(pattern));
            return rx.IsMatch(s);
        }
        /// <summary>
        /// Same as SqlLike, but letter case is ignored when matching.
        /// </summary>
        public static bool SqlLikeCaseInsensitive(this string s, string pattern)
        {
            var rx = new Regex(SymbolImplementationUtils.FixSQLRegExp(pattern),RegexOptions.IgnoreCase);
            return rx.IsMatch(s);
        }
    }


}
