/*
 * View-model fetching: one call starts a query from a ViewModelCondition, and two stream calls
 * fill a caller-supplied Datablock or ObjectIdList from a ViewModelStreamFetchCondition.
 */
using Eco.DataRepresentation;
using Eco.Ocl.Impl;

namespace Eco.Persistence.Connection
{
    public interface IImplementorOfViewModelFetch
    {
        void FetchViewModel_StartQuery(ViewModelCondition condition);
        void FetchViewModel_StreamFetchObjects(ViewModelStreamFetchCondition condition, Datablock result);
        void FetchViewModel_StreamFetchIds(ViewModelStreamFetchCondition condition, ObjectIdList result);
    }
}
