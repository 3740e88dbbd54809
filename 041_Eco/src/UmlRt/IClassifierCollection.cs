/*
 * Extends the non-generic ICollection with lookup of an IClassifier by string name or by integer
 * index.
 */
using System.Collections.Generic;
using System.Collections;

namespace Eco.UmlRt
{
    /// <summary>
    /// Summary description for IClassifierCollection.
    /// </summary>
    public interface IClassifierCollection : ICollection
    {
        IClassifier GetItemByName(string name);
        IClassifier this[int index] { get; }
    }
}
