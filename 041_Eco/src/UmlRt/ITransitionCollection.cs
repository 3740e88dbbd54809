using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// A list of transitions.
    /// </summary>
    public interface ITransitionCollection : ICollection, IEnumerable<ITransition>
    {
    }
}
