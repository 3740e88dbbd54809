/*
 * Declares a WCF service contract in the asynchronous pattern. Each remote operation is a Begin
 * method marked AsyncPattern, paired by name with an End method. A caller starts a call with the
 * arguments, a callback and a state object. It later passes the returned IAsyncResult to the End
 * method to get the result, or the exception the call raised. ServiceKnownType has WCF call
 * KnownTypesHelper.GetKnownTypes to learn which concrete types may travel as the declared
 * parameter types, such as AbstractCondition.
 */
using System;
using System.ServiceModel;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Persistence;

namespace Eco.Wcf.Common
{
    /// <summary>
    /// The WCF contract of a remote persistence mapper: the IPersistenceMapper operations as
    /// Begin/End pairs. PersistenceMapperProviderWCF serves it, WFCWrapProxyAndActSync calls it.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType("GetKnownTypes", typeof(KnownTypesHelper))]
    public interface IPersistenceMapperWCF
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginFetch(ObjectIdList idList, int[] memberIdList, FetchStrategy fetchStrategy, AsyncCallback callback, object asyncState);
        /// <summary>
        /// The End method carries no OperationContract because WCF finds it through the Begin
        /// method's name. It must be given the IAsyncResult that BeginFetch returned.
        /// </summary>
        Datablock EndFetch(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginFetchIDListWithCondition(AbstractCondition condition, int maxResults, int offset, AsyncCallback callback, object asyncState);
        ObjectIdList EndFetchIDListWithCondition(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginFetchDatablockWithCondition(AbstractCondition condition, int maxResults, int offset, AsyncCallback callback, object asyncState);
        Datablock EndFetchDatablockWithCondition(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginVersionForTime(DateTime clockTime, AsyncCallback callback, object asyncState);
        int EndVersionForTime(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginTimeForVersion(int version, AsyncCallback callback, object asyncState);
        DateTime EndTimeForVersion(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSupportsSync(AsyncCallback callback, object asyncState);
        bool EndSupportsSync(IAsyncResult result);

        /// <summary>
        /// The precondition travels with the datablock in the same request, and EndUpdate hands
        /// back a ResultFromEndUpdate.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdate(Datablock datablock, UpdatePrecondition precondition, AsyncCallback callback, object asyncState);
        ResultFromEndUpdate EndUpdate(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, AsyncCallback callback, object asyncState);
        ResultFromGetChanges EndGetChangesSince(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCurrentSyncVersion(AsyncCallback callback, object asyncState);
        SyncVersion EndCurrentSyncVersion(IAsyncResult result);
    }
}
