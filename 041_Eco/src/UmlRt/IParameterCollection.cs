using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// The parameters of a method, in declaration order.
    /// </summary>
    public interface IParameterCollection : ICollection, IEnumerable<IParameter>
    {
        IParameter this[int index] { get; }
    }
}
