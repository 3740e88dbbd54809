using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// The literals of an enumeration type, in value order.
    /// </summary>
    public interface IEnumerationLiteralCollection : ICollection, IEnumerable<IEnumerationLiteral>
    {
        IEnumerationLiteral this[int index] { get; }
    }
}
