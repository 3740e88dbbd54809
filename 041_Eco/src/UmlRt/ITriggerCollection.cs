using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// A list of triggers.
    /// </summary>
    public interface ITriggerCollection : ICollection, IEnumerable<ITrigger>
    {
    }
}
