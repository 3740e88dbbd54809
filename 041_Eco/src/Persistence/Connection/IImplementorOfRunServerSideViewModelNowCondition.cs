/*
 * Lets an implementor run a server-side view model given by its name.
 */
using Eco.DataRepresentation;
using Eco.Ocl.Impl;

namespace Eco.Persistence.Connection
{
    public interface IImplementorOfRunServerSideViewModelNowCondition
    {
        void RunServerSideViewModelNow(string serversideviewmodelname);
    }
}
