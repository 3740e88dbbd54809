using System;
using Eco.UmlRt;
using Eco.ObjectRepresentation;

namespace Eco.Ocl.Support {
    /// <summary>
    /// Defines a bitmask for declared/non-declared Ocl methods and Queries methods.
    /// </summary>
    [Flags]
    public enum OclMethodsFilter {
        NonQuery = 1,
        IsQuery = 2,
        /// <summary>
        /// All has the value 3, both flag bits set, so testing either bit against it succeeds.
        /// </summary>
        All= NonQuery + IsQuery
    }
}
