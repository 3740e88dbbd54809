/*
 * Wraps a WCF persistence-mapper proxy and makes each call synchronous: every method calls the
 * Begin operation and at once calls End, which blocks until the reply arrives. Proxy opening,
 * closing and faults are written to the PMapper trace when that switch is on, and faults are
 * passed on through the Faulted event. Each MessageSecurityException is recorded before being
 * rethrown; once one is recorded, SeemsOk reports the wrapper as unusable, and nothing shown
 * clears the record.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Eco.Support;
using Eco.Framework;
using Eco.Logging;
using Eco.Persistence;
using Eco.DataRepresentation;

namespace Eco.Wcf.Common
{
    public class WFCWrapProxyAndActSync
    {
        public WFCWrapProxyAndActSync(IPersistenceMapperWCF proxy)
        {
            // The proxy is also used as an ICommunicationObject for its state, lifecycle events
            // and Abort.
            this._proxy = proxy;
            (_proxy as ICommunicationObject).Faulted += new EventHandler(WFCWrapProxyAndActSync_Faulted);
            (_proxy as ICommunicationObject).Opening += new EventHandler(WFCWrapProxyAndActSync_Opening);
            (_proxy as ICommunicationObject).Closing += new EventHandler(WFCWrapProxyAndActSync_Closing);

            _seenSecurityExceptions = new List<Exception>();
        }

        void WFCWrapProxyAndActSync_Opening(object sender, EventArgs e)
        {
            EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, "WCF Opening ", "Eco.PMapper");
        }

        void WFCWrapProxyAndActSync_Closing(object sender, EventArgs e)
        {
            EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, "WCF Closing ", "Eco.PMapper");
        }

        /// <summary>
        /// Logs the fault, then raises Faulted with this wrapper as sender, so callers can react
        /// without subscribing to the proxy.
        /// </summary>
        void WFCWrapProxyAndActSync_Faulted(object sender, EventArgs e)
        {
            EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, "WCF Faulted", "Eco.PMapper");
            if (Faulted != null)
                Faulted(this, e);
        }

        public void Abort()
        {

            (_proxy as ICommunicationObject).Abort();
        }


        /// <summary>
        /// IsOk, but not open
        /// </summary>
        /// <returns></returns>
        public bool SeemsOk()
        {
            // Created and Opening count as usable, so a proxy that has not opened yet passes;
            // Faulted, Closing and Closed fail, as does any recorded security exception.
            CommunicationState state = (_proxy as ICommunicationObject).State;
            return _proxy != null &&
                (state == CommunicationState.Opened
                || state == CommunicationState.Created
                || state == CommunicationState.Opening)
                && _seenSecurityExceptions.Count == 0;
        }

        public event EventHandler<EventArgs> Faulted;

        private IPersistenceMapperWCF _proxy;

        private List<Exception> _seenSecurityExceptions;



        public void Fetch(ObjectIdList idList, int[] memberIdList, FetchStrategy fetchStrategy, out Datablock datablock)
        {
            try
            {
                // The null callback and state mean nothing runs on completion; EndFetch waits for
                // the result on this thread.
                IAsyncResult ar = _proxy.BeginFetch(idList, memberIdList, fetchStrategy, null, null);
                datablock = _proxy.EndFetch(ar);
                if (EcoLogSwitches.LogPMapper)
                {
                    string leginfo = "";
                    // For a single-object fetch the log names its class id and, if given, the
                    // first member id.
                    if (idList.Count == 1)
                    {
                        leginfo = " Classid:" + idList[0].ClassId.ToString() + " ";
                        if (memberIdList.Length > 0)
                            leginfo += " member:" + memberIdList[0].ToString() + " ";
                    }
                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, "WCF Fetch " + idList.Count.ToString() +" Objects, Size " + datablock.Size.ToString() + leginfo, "Eco.PMapper");
                }
            }
            catch (System.ServiceModel.Security.MessageSecurityException e)
            {
                // Recorded so that SeemsOk returns false from now on; the exception is then
                // rethrown unchanged.
                _seenSecurityExceptions.Add(e);
                throw;
            }
        }



        public void FetchIDListWithCondition(AbstractCondition condition, int maxResults, int offset, out ObjectIdList result)
        {
            try
            {
                IAsyncResult ar = _proxy.BeginFetchIDListWithCondition(condition, maxResults, offset, null, null);
                result = _proxy.EndFetchIDListWithCondition(ar);

                if ((EcoLogSwitches.LogPMapper) && (result != null))
                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, "WCF FetchWithCondition " + result.Count.ToString() + " Objects", "Eco.PMapper");
            }
            catch (System.ServiceModel.Security.MessageSecurityException e)
            {
                _seenSecurityExceptions.Add(e);
                throw;
            }

        }

        public void FetchDataBlockWithCondition(AbstractCondition condition, int maxResults, int offset, out Datablock result)
        {
            try
            {
                // Logging happens before the call and describes the condition: its type, the OCL
                // expression or class id for those condition kinds, and the query plan for
                // view-model conditions.
                if (EcoLogSwitches.LogPMapper)
                {
                    string leginfo = " of type " + condition.GetType().ToString();
                    if (condition is Eco.Persistence.OclCondition)
                        leginfo += " expression: " + (condition as Eco.Persistence.OclCondition).Expression;
                    if (condition is Eco.Persistence.AllInstancesCondition)
                        leginfo += " for classid: " + (condition as Eco.Persistence.AllInstancesCondition).ClassId.ToString();

                    // The multi condition is tested first, and each condition it contains is
                    // logged with its own plan.
                    if (condition is Eco.Ocl.Impl.ViewModelQueryplanFetchConditionMulti)
                    {
                        Eco.Ocl.Impl.ViewModelQueryplanFetchConditionMulti vmqpfc = condition as Eco.Ocl.Impl.ViewModelQueryplanFetchConditionMulti;
                        foreach (Eco.Ocl.Impl.ViewModelQueryplanFetchCondition condElm in vmqpfc.ViewModelQueryplanFetchConditions)
                        {
                            LogQueryPlan(condElm);
                        }
                    }
                    else if (condition is Eco.Ocl.Impl.ViewModelQueryplanFetchCondition)
                    {
                        LogQueryPlan(condition as Eco.Ocl.Impl.ViewModelQueryplanFetchCondition);
                    }


                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, "WCF FetchDataBlockWithCondition " + leginfo, "Eco.PMapper");
                }
                IAsyncResult ar = _proxy.BeginFetchDatablockWithCondition(condition, maxResults, offset, null, null);
                result = this._proxy.EndFetchDatablockWithCondition(ar);

                if ((EcoLogSwitches.LogPMapper) && (result != null))
                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, "WCF FetchDataBlockWithCondition, result " + result.Count.ToString() + " Objects", "Eco.PMapper");
            }
            catch (System.ServiceModel.Security.MessageSecurityException e)
            {
                _seenSecurityExceptions.Add(e);
                throw;
            }
        }

        /// <summary>
        /// Writes one trace line per class, for example "ClassId:3 roots:2 mem: 5, 7, " for class 3
        /// with two root objects and members 5 and 7.
        /// </summary>
        private void LogQueryPlan(Eco.Ocl.Impl.ViewModelQueryplanFetchCondition x)
        {
            EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, "QueryPlan", "Eco.PMapper");

            int i = 0;
            foreach (Eco.Ocl.Impl.ObjectsAndMembersForClass class1 in x.ObjectsAndMembersForClasses)
            {
                string mess = "ClassId:" + class1.ClassId.ToString() + " roots:" + class1.ObjectsForClass.Count.ToString() + " mem:";
                foreach (int mid in class1.MembersIds)
                    mess = mess + " " + mid.ToString() + ",";
                mess += " ";
                EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, mess, "Eco.PMapper");
                i++;
            }

        }


        public void VersionForTime(DateTime clockTime, out int version)
        {
            try
            {
                IAsyncResult ar = _proxy.BeginVersionForTime(clockTime, null, null);
                version = _proxy.EndVersionForTime(ar);
            }
            catch (System.ServiceModel.Security.MessageSecurityException e)
            {
                _seenSecurityExceptions.Add(e);
                throw;
            }
        }

        public DateTime TimeForVersion(int version)
        {
            try
            {
                IAsyncResult ar = _proxy.BeginTimeForVersion(version, null, null);
                return _proxy.EndTimeForVersion(ar);
            }
            catch (System.ServiceModel.Security.MessageSecurityException e)
            {
                _seenSecurityExceptions.Add(e);
                throw;
            }

        }

        public bool SupportsSync()
        {
            try
            {
                IAsyncResult ar = _proxy.BeginSupportsSync(null, null);
                return _proxy.EndSupportsSync(ar);
            }
            catch (System.ServiceModel.Security.MessageSecurityException e)
            {
                _seenSecurityExceptions.Add(e);
                throw;
            }

        }

        public void Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
        {
            try
            {
                IAsyncResult ar = _proxy.BeginUpdate(datablock, precondition, null, null);
                // The server returns one result object; its fields are copied to the four out
                // parameters.
                ResultFromEndUpdate res = _proxy.EndUpdate(ar);
                translationList = res.translationList;
                version = res.version;
                syncVersion = res.syncVersion;
                result = res.updateResult;
                // The size is logged after the update succeeds, and only for a non-null datablock.
                if ((EcoLogSwitches.LogPMapper) && (datablock != null))
                    EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, "WCF Update Size " + datablock.Size.ToString(), "Eco.PMapper");
            }
            catch (System.ServiceModel.Security.MessageSecurityException e)
            {
                _seenSecurityExceptions.Add(e);
                throw;
            }
        }

        public void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
        {
            try
            {
                IAsyncResult ar = _proxy.BeginGetChangesSince(syncVersion, excludeList, null, null);
                // The changes and the last sync version come from one result object returned by
                // EndGetChangesSince.
                ResultFromGetChanges result = _proxy.EndGetChangesSince(ar);
                changes = result.changes;
                lastSyncVersion = result.lastSyncVersion;
            }
            catch (System.ServiceModel.Security.MessageSecurityException e)
            {
                _seenSecurityExceptions.Add(e);
                throw;
            }
        }

        public SyncVersion CurrentSyncVersion()
        {
            try
            {
                IAsyncResult ar = _proxy.BeginCurrentSyncVersion(null, null);
                return _proxy.EndCurrentSyncVersion(ar);
            }
            catch (System.ServiceModel.Security.MessageSecurityException e)
            {
                _seenSecurityExceptions.Add(e);
                throw;
            }
        }
    }
}
