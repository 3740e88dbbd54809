using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// A list of state representation parts.
    /// </summary>
    public interface IStateRepresentationPartCollection : ICollection, IEnumerable<IStateRepresentationPart>
    {
    }
}
