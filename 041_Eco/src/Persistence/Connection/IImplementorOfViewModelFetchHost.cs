/*
 * A host into which a view-model fetch implementor can be installed.
 */
using Eco.DataRepresentation;
using Eco.Ocl.Impl;

namespace Eco.Persistence.Connection
{
    public interface IImplementorOfViewModelFetchHost
    {
        void InstallIImplementorOfViewModelFetch(IImplementorOfViewModelFetch obj);
    }
}
