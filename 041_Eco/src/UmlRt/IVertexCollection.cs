using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// A list of vertices.
    /// </summary>
    public interface IVertexCollection : ICollection, IEnumerable<IVertex>
    {
    }
}
