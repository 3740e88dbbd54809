using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// The regions of a state machine or composite state.
    /// </summary>
    public interface IRegionCollection : ICollection, IEnumerable<IRegion>
    {
        IRegion this[int index] { get; }
    }
}
