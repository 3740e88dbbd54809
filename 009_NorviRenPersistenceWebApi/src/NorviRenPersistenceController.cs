/*
 * Exposes a persistence mapper over Web API as POST endpoints, each reading a serialized argument
 * object from the request body and writing a serialized result object back as an octet-stream.
 * Every data endpoint follows the same path: deserialize the arguments, borrow a mapper from the
 * provider keyed by T (which first checks authentication), run the call inside a timing scope, and
 * hand the mapper back in a finally block. Any failure is passed to LoggOpportunity and rethrown
 * as an HttpResponseException built by GetHttpException. Derived controllers supply the timing
 * prefix and login check, and can redirect Update through UpdateOverride.
 */
using Collections.Pooled;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.Support;
using NorviRen.WebApi.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;

namespace NorviRen.Persistence.WebApi
{
    /// <summary>
    /// T is used only as the key passed to PersistenceMapperProvider.GetInstance, so T selects
    /// which provider this controller's endpoints use.
    /// </summary>
    public abstract class NorviRenPersistenceController<T> : ApiController
    {
        /// <summary>
        /// Prepended to each operation name for the timing scope, e.g. a prefix "Shop" gives
        /// "ShopFetch" for the Fetch endpoint.
        /// </summary>
        protected abstract string TypeNamePrefix();

        /// <summary>
        /// Called only by Login.
        /// </summary>
        protected abstract bool VerifyLogin(string user, string password);

        /// <summary>
        /// Runs in the catch block of every data endpoint before the exception is converted to an
        /// HTTP error; by default it forwards the error to the same provider that supplies the
        /// mappers.
        /// </summary>
        protected virtual void LoggOpportunity(Exception e, bool wasInWrite, string operation)
        {
            var psp = GetPersistenceMapperProvider();
            psp.ReportPSServerEncounteredException(e, wasInWrite, operation);
        }

        /// <summary>
        /// Called from GetPMapper, so every endpoint that borrows a mapper requires an
        /// authenticated principal; Login does not call it.
        /// </summary>
        public virtual void VerifyAuthentication()
        {
            if (!RequestContext.Principal.Identity.IsAuthenticated)
                throw GetHttpException(new Exception("Needs authentication"));
        }

        /// <summary>
        /// Authentication is checked before the provider is touched, so an unauthenticated request
        /// never borrows a mapper.
        /// </summary>
        protected IPersistenceMapper GetPMapper()
        {
            VerifyAuthentication();
            var pmp = GetPersistenceMapperProvider();
            try
            {
                return pmp.GetPersistenceMapper(tss);
            }
            catch
            {
                // Flags the provider when getting a mapper fails, then rethrows the original
                // exception unchanged.
                pmp.ReCreateDueToErrors = true;
                throw;
            }
        }

        /// <summary>
        /// Must be called once for each successful GetPMapper; the endpoints do this in a finally
        /// block so the mapper goes back even when serialization throws.
        /// </summary>
        protected void ReturnPMapper(IPersistenceMapper pmapper)
        {
            var pmp = GetPersistenceMapperProvider();
            pmp.ReturnPersistenceMapper(pmapper);
        }

        /// <summary>
        /// Fetched through the provider on each access rather than stored, and passed to
        /// GetPersistenceMapper.
        /// </summary>
        ITypeSystemService tss { get { return GetPersistenceMapperProvider().GetTypeSystemService(true); } }

        protected PersistenceMapperProvider GetPersistenceMapperProvider()
        {
            return PersistenceMapperProvider.GetInstance(typeof(T));
        }

        /// <summary>
        /// TT must be a type WEBAPIProxy can supply a serializer for; the whole body is read as one
        /// serialized object.
        /// </summary>
        protected TT GetArgsFromRequest<TT>()
        {
            var ser = WEBAPIProxy.GetSerializer(typeof(TT));
            // Blocks synchronously on the content stream.
            var stream = Request.Content.ReadAsStreamAsync().Result;
            // Rewinding needs a seekable stream; reading starts at the beginning even if the
            // stream was already read.
            stream.Position = 0;
            var args = (TT)ser.ReadObject(stream);
            stream.Close();
            return args;
        }

        /// <summary>
        /// The result is serialized fully into memory before the response is built, so callers can
        /// dispose objects held by resultobj as soon as this returns.
        /// </summary>
        protected HttpResponseMessage ReturnAsStream(WebApiArgsAndResultBase resultobj)
        {
            var retser = WEBAPIProxy.GetSerializer(resultobj.GetType());
            // The pooled stream is not disposed here; it becomes the response content and is
            // released when that content is disposed.
            MemoryStream memstream = ReportingRecyclableMemoryStreamManager.Singleton.GetStream("WebApi_ReturnAsStream");
            retser.WriteObject(memstream, resultobj);
            // Rewound after writing so the content is sent from the first byte rather than from
            // the end.
            memstream.Position = 0;
            var ret = new HttpResponseMessage(HttpStatusCode.OK);

            ret.Content = new StreamContent(memstream, (int)memstream.Length);
            ret.Content.Headers.ContentType =
                new MediaTypeHeaderValue("application/octet-stream");

            return ret;
        }

        /// <summary>
        /// Only reports whether VerifyLogin accepted the credentials, as the string "ok" or "not
        /// ok"; a failed login still returns status OK.
        /// </summary>
        [HttpPost]
        public virtual HttpResponseMessage Login()
        {
            var args = GetArgsFromRequest<Login_Args>();

            if (VerifyLogin(args.User,args.Password))
            {                                   
                return ReturnAsStream(new Login_Result
                {
                    Result = "ok"
            });
            }

            return ReturnAsStream(new Login_Result
            {
                Result = "not ok"
            });
        }

        [HttpPost]
        public HttpResponseMessage CurrentSyncVersion()
        {
            // The arguments are read inside the try, so a malformed body is also logged and turned
            // into an HTTP error.
            try
            {
                var args = GetArgsFromRequest<CurrentSyncVersion_Args>();                
                var pmapper = GetPMapper();
                try
                {
                    // The timing scope covers the mapper call and serialization of the result, but
                    // not argument reading or getting the mapper.
                    using (new PersistenceTiming(TypeNamePrefix() + "CurrentSyncVersion"))
                    {
                        var result1 = pmapper.CurrentSyncVersion;
                        return ReturnAsStream(new CurrentSyncVersion_Result
                        {
                            SyncVersion = result1
                        });
                    }
                }
                finally
                {
                    // Runs after ReturnAsStream has finished serializing, so the mapper goes back
                    // only once its result is no longer needed.
                    ReturnPMapper(pmapper);
                }
            }
            catch (Exception e)
            {
                LoggOpportunity(e,false,"CurrentSyncVersion");
                throw GetHttpException(e);
            }
        }

        [HttpPost]
        public HttpResponseMessage Fetch()
        {
            try
            {
                var args = GetArgsFromRequest<Fetch_Args>();                
                var pmapper = GetPMapper();
                try
                {
                    using (new PersistenceTiming(TypeNamePrefix() + "Fetch"))
                    {
                        var result = new Fetch_Result();
                        Datablock datablock;
                        // The mapper fills datablock through the out parameter; the id list,
                        // member list and fetch strategy come straight from the client.
                        pmapper.Fetch(args.IdList, out datablock, args.MemberIdList, args.FetchStrategy);
                        try
                        {
                            result.Datablock = datablock;
                            return ReturnAsStream(result);
                        }
                        finally
                        {
                            // Disposing after the return expression is safe because ReturnAsStream
                            // has already copied the datablock into the response stream; this
                            // inner finally also runs before the mapper is returned.
                            result.Datablock.Dispose();
                        }
                    }
                }
                finally
                {
                    ReturnPMapper(pmapper);
                }
            }
            catch (Exception e)
            {               
                LoggOpportunity(e,false,"Fetch");
                throw GetHttpException(e);
            }
        }

        [HttpPost]
        public HttpResponseMessage FetchIDListWithCondition()
        {
            try
            {
                var args = GetArgsFromRequest<FetchIDListWithCondition_Args>();                
                var pmapper = GetPMapper();
                try
                {
                    using (new PersistenceTiming(TypeNamePrefix() + "FetchIDListWithCondition"))
                    {
                        var result = new FetchIDListWithCondition_Result();
                        ObjectIdList idList;
                        // MaxResults and Offset are passed through unchanged to page the matching
                        // ids.
                        pmapper.FetchIDListWithCondition(args.Condition,out idList,args.MaxResults,args.Offset);
                        result.Result = idList;
                        try
                        {
                            return ReturnAsStream(result);
                        }
                        finally
                        {
                            // The id list is disposed once it has been serialized into the
                            // response.
                            idList.Dispose();
                        }
                    }
                }
                finally
                {
                    ReturnPMapper(pmapper);
                }
            }
            catch (Exception e)
            {
                LoggOpportunity(e,false,"FetchIDListWithCondition");
                throw GetHttpException(e);
            }
        }

        [HttpPost]
        public HttpResponseMessage GetChangesSince()
        {
            try
            {
                var args = GetArgsFromRequest<GetChangesSince_Args>();
                var pmapper = GetPMapper();
                try
                {
                    using (new PersistenceTiming(TypeNamePrefix() + "GetChangesSince"))
                    {
                        var result = new GetChangesSince_Result();
                        var ls=new List<SyncVersion>();
                        // Each element of ExcludeList is cast to SyncVersion and copied into an
                        // array, because the mapper takes an array; an empty list gives an empty
                        // array.
                        foreach (SyncVersion sv in args.ExcludeList)
                            ls.Add(sv);
                        // Both out values are written directly into the result's fields, so the
                        // result is complete when this call returns.
                        pmapper.GetChangesSince(args.SyncVersion, ls.ToArray(), out result.Changes, out result.LastSyncVersion);
                        return ReturnAsStream(result);
                    }
                }
                finally
                {
                    ReturnPMapper(pmapper);
                }
            }
            catch (Exception e)
            {
                LoggOpportunity(e,false,"GetChangesSince");
                throw GetHttpException(e);
            }
        }

        /// <summary>
        /// Used both for endpoint failures and for the authentication check; only the exception
        /// message reaches the client, not its type or stack trace.
        /// </summary>
        public HttpResponseException GetHttpException(Exception e)
        {
            var msg2 = new HttpResponseMessage();
            msg2.Content = new StringContent(e.Message);
            // The error response carries status 303 (SeeOther) with the message as its body.
            var error = new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.SeeOther,
                                                                               e.Message));
            return error;
        }

        [HttpPost]
        public HttpResponseMessage SupportsSync()
        {
            try
            {
                var args = GetArgsFromRequest<SupportsSync_Args>();
                var pmapper = GetPMapper();
                try
                {
                    using (new PersistenceTiming(TypeNamePrefix() + "SupportsSync"))
                    {
                        // Only reads a property of the mapper; the arguments are deserialized but
                        // not used.
                        var result = new SupportsSync_Result
                        {
                            SupportsSync = pmapper.SupportsSync
                        };
                        return ReturnAsStream(result);
                    }
                }
                finally
                {
                    ReturnPMapper(pmapper);
                }
            }
            catch (Exception e)
            {
                LoggOpportunity(e,false,"SupportsSync");
                throw GetHttpException(e);
            }
        }

        [HttpPost]
        public HttpResponseMessage TimeForVersion()
        {
            try
            {
                var args = GetArgsFromRequest<TimeForVersion_Args>();
                var pmapper = GetPMapper();
                try
                {
                    using (new PersistenceTiming(TypeNamePrefix() + "TimeForVersion"))
                    {
                        var result = new TimeForVersion_Result();
                        // The requested version goes in and the mapper writes its time directly
                        // into the result field.
                        pmapper.TimeForVersion(args.Version, out result.TimeForVersion);
                        return ReturnAsStream(result);
                    }
                }
                finally
                {
                    ReturnPMapper(pmapper);
                }
            }
            catch (Exception e)
            {
                LoggOpportunity(e,false,"TimeForVersion");
                throw GetHttpException(e);
            }
        }

        /// <summary>
        /// Derived controllers return true to send Update through UpdateOverride instead of the
        /// mapper's own Update.
        /// </summary>
        protected virtual bool CheckUpdateOverride()
        {
            return false;
        }

        protected virtual void UpdateOverride(IPersistenceMapper originalpmapper, Datablock datablock, UpdatePrecondition precondition,
           out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
        {
            // Reached only when CheckUpdateOverride returns true without this method being
            // overridden; the exception then goes through the Update endpoint's catch and reaches
            // the client as an HTTP error.
            throw new Exception("if CheckUpdateOverride return true this UpdateOverride must be overriden");
        }

        [HttpPost]
        public HttpResponseMessage Update()
        {
            try
            {
                var args = GetArgsFromRequest<Update_Args>();
                var pmapper = GetPMapper();
                try
                {
                    using (new PersistenceTiming(TypeNamePrefix() + "Update"))
                    {
                        var result = new Update_Result();
                        // The override receives the borrowed mapper, so it can delegate to it or
                        // replace the update entirely, but it must set all four out values.
                        if (CheckUpdateOverride())
                        {
                            UpdateOverride(pmapper,args.Datablock,args.Precondition,out result.TranslationList,out result.Version,out result.SyncVersion,out result.Result);
                        }
                        else
                        {
                            pmapper.Update(args.Datablock, args.Precondition, out result.TranslationList, out result.Version, out result.SyncVersion, out result.Result);
                        }
                        return ReturnAsStream(result);
                    }
                }
                finally
                {
                    ReturnPMapper(pmapper);
                }
            }
            catch (Exception e)
            {
                LoggOpportunity(e,false,"Update");
                throw GetHttpException(e);
            }
        }

        [HttpPost]
        public HttpResponseMessage VersionForTime()
        {
            try
            {
                var args = GetArgsFromRequest<VersionForTime_Args>();
                var pmapper = GetPMapper();
                try
                {
                    using (new PersistenceTiming(TypeNamePrefix() + "VersionForTime"))
                    {
                        var result = new VersionForTime_Result();
                        // The client's clock time is converted to a version, written directly into
                        // the result.
                        pmapper.VersionForTime(args.ClockTime, out result.Version);
                        return ReturnAsStream(result);
                    }
                }
                finally
                {
                    ReturnPMapper(pmapper);
                }
            }
            catch (Exception e)
            {
                LoggOpportunity(e,false,"VersionForTime");
                throw GetHttpException(e);
            }
        }

        [HttpPost]
        public HttpResponseMessage FetchDataBlockWithCondition()
        {
            try
            {
                var args = GetArgsFromRequest<FetchDataBlockWithCondition_Args>();
                var pmapper = GetPMapper();
                try
                {
                    using (new PersistenceTiming(TypeNamePrefix() + "FetchDataBlockWithCondition"))
                    {
                        var result = new FetchDataBlockWithCondition_Result();
                        Datablock datablock;
                        // Mirrors FetchIDListWithCondition but returns the matching objects' data
                        // instead of only their ids.
                        pmapper.FetchDatablockWithCondition(args.Condition, out datablock, args.MaxResults,args.Offset);
                        result.Result = datablock;
                        try
                        {
                            return ReturnAsStream(result);
                        }
                        finally
                        {
                            // As in Fetch, the datablock is disposed only after it has been
                            // serialized, and before the mapper is returned.
                            datablock.Dispose();
                        }
                    }
                }
                finally
                {
                    ReturnPMapper(pmapper);
                }
            }
            catch (Exception e)
            {
                LoggOpportunity(e,false,"FetchDataBlockWithCondition");
                throw GetHttpException(e);
            }
        }
    }
}
