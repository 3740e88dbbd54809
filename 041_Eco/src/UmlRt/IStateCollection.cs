using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// A list of states.
    /// </summary>
    public interface IStateCollection : ICollection, IEnumerable<IState>
    {
    }
}
