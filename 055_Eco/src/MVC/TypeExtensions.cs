using System;
using Eco.Support;

namespace Eco.MVC
{
    /// <summary>
    /// The renderers strip Nullable&lt;T&gt; from a column's type with type.StripNullable().
    /// </summary>
    public static class TypeExtensions
    {
        public static Type StripNullable(this Type type)
        {
            return TypeSupport.StripNullable(type);
        }
    }
}
