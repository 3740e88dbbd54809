using System;
using Eco.ObjectRepresentation;

namespace Eco.Handles
{
    /// <summary>
    /// This is a service to be registered in the IEcoServiceProvider of an EcospaceHandle.
    /// It handles the TypeLookup of ecospace types by name.
    /// </summary>
    public interface IEcoSpaceTypeLookupService
    {
        /// <summary>
        /// Resolves an ecospace type from its name.
        /// </summary>
        Type GetEcoSpaceType(string name);
    }
}
