/*
 * Supplies one shared comparer object, exposed both as the untyped IEqualityComparer and as
 * IEqualityComparer<IElement>, so hash based collections treat elements as equal when IsEqual says
 * so and hash them with GetIsEqualHashCode. The comparer holds no state, so the single instance
 * serves every caller.
 */
namespace Eco.ObjectRepresentation
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Equality comparers that compare elements by value, through IElement.IsEqual and
    /// IElement.GetIsEqualHashCode, for hash based collections of elements.
    /// </summary>
    public static class ElementEqualHash
    {
        private sealed class EqualityComparerImpl : IEqualityComparer, IEqualityComparer<IElement>
        {
            public bool Equals(IElement x, IElement y)
            {
                // Two nulls are equal, while a null and a non-null element are not, so IsEqual is
                // never called on or with null.
                if (x == null || y == null)
                    return x == null && y == null;
                return x.IsEqual(y);
            }

            public int GetHashCode(IElement obj)
            {
                return obj == null ? 0 : obj.GetIsEqualHashCode();
            }

            /// <summary>Values that are not elements are compared with object.Equals.</summary>
            bool IEqualityComparer.Equals(object x, object y)
            {
                IElement ex = x as IElement;
                IElement ey = y as IElement;
                if (ex != null && ey != null)
                    return ex.IsEqual(ey);
                // Mixed input, such as an element and a string, falls through to object.Equals, so
                // the element's own Equals decides rather than IsEqual.
                return object.Equals(x, y);
            }

            int IEqualityComparer.GetHashCode(object obj)
            {
                IElement element = obj as IElement;
                if (element != null)
                    return element.GetIsEqualHashCode();
                // A null key hashes to 0, matching the generic overload.
                return obj == null ? 0 : obj.GetHashCode();
            }
        }

        private static readonly EqualityComparerImpl c_Comparer = new EqualityComparerImpl();

        public static IEqualityComparer EqualityComparer
        {
            get { return c_Comparer; }
        }

        public static IEqualityComparer<IElement> GenericEqualityComparer
        {
            get { return c_Comparer; }
        }
    }
}
