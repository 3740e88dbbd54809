/*
 * An abstract ASP.NET Core controller that exposes a persistence mapper through HTTP POST
 * endpoints. Each endpoint deserializes a DataContract argument object from the raw request body
 * and borrows a mapper from the PersistenceMapperProvider chosen by T. It runs one mapper call
 * inside a PersistenceTiming scope and streams the serialized result back as
 * application/octet-stream. The borrowed mapper is handed back in a finally block, and exceptions
 * are reported through LoggOpportunity and turned into a 500 response. Subclasses supply the
 * timing prefix and the login check, and can take over Update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.Support;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http.Features;
using NorviRen.WebApi.Client;

namespace NorviRen.Persistence.WebApi {
    /// <summary>
    /// T is used only as typeof(T), the key that selects the shared PersistenceMapperProvider
    /// instance.
    /// </summary>
    public abstract class NorviRenPersistenceController<T> : ControllerBase {
        /// <summary>
        /// Prepended to each endpoint name to form the timing label; for example, a prefix "A"
        /// gives "AFetch" for Fetch.
        /// </summary>
        protected abstract String TypeNamePrefix();
        /// <summary>
        /// Called only by Login with the deserialized credentials; the boolean decides between the
        /// "ok" and "not ok" results.
        /// </summary>
        protected abstract bool VerifyLogin(String user, String password);

        /// <summary>
        /// Every endpoint's catch block ends here, and all of them pass wasInWrite as false, Update
        /// included.
        /// </summary>
        protected virtual void LoggOpportunity(Exception e, Boolean wasInWrite, String operation) {
            GetPersistenceMapperProvider().ReportPSServerEncounteredException(e, wasInWrite, operation);
        }

        /// <summary>
        /// GetHttpException returns its argument unchanged, so this throws a plain Exception;
        /// inside an endpoint's try it becomes a 500 response with "Needs authentication".
        /// </summary>
        public virtual void VerifyAuthentication() {
            if (!User.Identity.IsAuthenticated)
                throw GetHttpException(new Exception("Needs authentication"));
        }

        /// <summary>
        /// Authentication is checked before anything is borrowed, so an unauthenticated call never
        /// takes a mapper from the provider.
        /// </summary>
        protected IPersistenceMapper GetPMapper() {
            VerifyAuthentication();
            var mapperProvider = GetPersistenceMapperProvider();
            try {
                return mapperProvider.GetPersistenceMapper(tss);
            } catch {
                // Flags the provider to be rebuilt before the bare throw rethrows the original
                // exception with its stack trace intact.
                mapperProvider.ReCreateDueToErrors = true;
                throw;
            }
        }

        /// <summary>
        /// Must follow each successful GetPMapper; the endpoints call it from finally so the mapper
        /// comes back on both the success and the error path.
        /// </summary>
        protected void ReturnPMapper(IPersistenceMapper pmapper) {
            GetPersistenceMapperProvider().ReturnPersistenceMapper(pmapper);
        }

        /// <summary>
        /// Evaluated afresh on every access rather than cached in the controller.
        /// </summary>
        ITypeSystemService tss => GetPersistenceMapperProvider().GetTypeSystemService(true);

        protected PersistenceMapperProvider GetPersistenceMapperProvider() {
            return PersistenceMapperProvider.GetInstance(typeof(T));
        }

        /// <summary>
        /// Blocks on CopyToAsync with Wait, so the whole body is buffered into a pooled memory
        /// stream before deserialization begins.
        /// </summary>
        protected TT GetArgsFromRequest<TT>() {
            DataContractSerializer serializer = WEBAPIProxy.GetSerializer(typeof(TT));
            MemoryStream ms = ReportingRecyclableMemoryStreamManager.Singleton.GetStream("GetArgs");
            Request.Body.CopyToAsync(ms).Wait();
            // The copy leaves the position at the end; without the rewind ReadObject would find no
            // data and fail.
            ms.Position = 0;
            TT args = (TT)serializer.ReadObject(ms);
            ms.Close();
            return args;
        }

        /// <summary>
        /// The stream is left open because FileStreamResult takes it over and disposes it after
        /// writing the response.
        /// </summary>
        protected IActionResult ReturnAsStream(WebApiArgsAndResultBase resultobj) {
            var serializer = WEBAPIProxy.GetSerializer(resultobj.GetType());
            MemoryStream ms = ReportingRecyclableMemoryStreamManager.Singleton.GetStream("WebApi_ReturnAsStream");
            serializer.WriteObject(ms, resultobj);
            // Rewinds so the response is written from the first serialized byte.
            ms.Position = 0;

            var result = new FileStreamResult(ms, "application/octet-stream");
            return result;
        }

        [HttpPost]
        public virtual IActionResult Login() {
            // Login skips VerifyAuthentication and has no catch, so a body that fails to
            // deserialize propagates to the framework instead of becoming the 500 message
            // response.
            var args = GetArgsFromRequest<Login_Args>();
            if (VerifyLogin(args.User, args.Password))
                return ReturnAsStream(new Login_Result() { Result = "ok" });
            else
                return ReturnAsStream(new Login_Result() { Result = "not ok" });
        }

        [HttpPost]
        public IActionResult CurrentSyncVersion() {
            try {
                var args = GetArgsFromRequest<CurrentSyncVersion_Args>();

                var pmapper = GetPMapper();
                try {
                    // The timing scope wraps only the mapper call and serialization, not the body
                    // read or the mapper borrow.
                    using (new PersistenceTiming(TypeNamePrefix() + "CurrentSyncVersion")) {
                        var result = pmapper.CurrentSyncVersion;
                        return ReturnAsStream(new CurrentSyncVersion_Result() {
                            SyncVersion = result
                        });
                    }
                } finally {
                    // Runs after ReturnAsStream has already produced the result, so the mapper is
                    // returned once the response object exists.
                    ReturnPMapper(pmapper);
                }
            } catch (Exception ex) {
                LoggOpportunity(ex, false, "CurrentSyncVersion");
                return ReturnAsNoSuccessAndMessage(ex);
            }
        }

        [HttpPost]
        public IActionResult Fetch() {
            try {
                var args = GetArgsFromRequest<Fetch_Args>();

                var pmapper = GetPMapper();
                try {
                    using (new PersistenceTiming(TypeNamePrefix() + "Fetch")) {
                        Fetch_Result result = new Fetch_Result();
                        // The mapper fills the Datablock from the requested ids, members and fetch
                        // strategy.
                        pmapper.Fetch(args.IdList, out Datablock datablock, args.MemberIdList, args.FetchStrategy);
                        try {
                            result.Datablock = datablock;
                            // ReturnAsStream serializes the Datablock into the memory stream
                            // before returning, so the bytes are complete before the finally block
                            // disposes it.
                            IActionResult ret = ReturnAsStream(result);
                            return ret;
                        } finally {
                            result.Datablock.Dispose();
                        }
                    }
                } finally {
                    ReturnPMapper(pmapper);
                }
            } catch (Exception ex) {
                LoggOpportunity(ex, false, "Fetch");
                return ReturnAsNoSuccessAndMessage(ex);
            }
        }

        [HttpPost]
        public IActionResult FetchIDListWithCondition() {
            try {
                var args = GetArgsFromRequest<FetchIDListWithCondition_Args>();

                var pmapper = GetPMapper();
                try {
                    using (new PersistenceTiming(TypeNamePrefix() + "FetchIDListWithCondition")) {
                        FetchIDListWithCondition_Result result = new FetchIDListWithCondition_Result();
                        // MaxResults and Offset are passed through unchanged to page the id query.
                        pmapper.FetchIDListWithCondition(args.Condition, out ObjectIdList idList, args.MaxResults, args.Offset);
                        result.Result = idList;
                        try {
                            IActionResult ret = ReturnAsStream(result);
                            return ret;
                        } finally {
                            // Disposed only after ReturnAsStream has written the list into the
                            // response stream.
                            idList.Dispose();
                        }
                    }
                } finally {
                    ReturnPMapper(pmapper);
                }
            } catch (Exception ex) {
                LoggOpportunity(ex, false, "FetchIDListWithCondition");
                return ReturnAsNoSuccessAndMessage(ex);
            }
        }

        [HttpPost]
        public IActionResult GetChangesSince() {
            try {
                var args = GetArgsFromRequest<GetChangesSince_Args>();

                var pmapper = GetPMapper();
                try {
                    using (new PersistenceTiming(TypeNamePrefix() + "GetChangesSince")) {
                        var result = new GetChangesSince_Result();
                        List<SyncVersion> ex = new List<SyncVersion>();
                        // Copies ExcludeList into a list to get an array; a null ExcludeList makes
                        // the foreach throw, which the catch turns into a 500 response.
                        foreach (SyncVersion sy in args.ExcludeList) ex.Add(sy);
                        
                        // The out parameters write straight into the result object's fields, so no
                        // extra copying is needed before serialization.
                        pmapper.GetChangesSince(args.SyncVersion, ex.ToArray(), out result.Changes, out result.LastSyncVersion);
                        return ReturnAsStream(result);
                    }
                } finally {
                    ReturnPMapper(pmapper);
                }
            } catch (Exception ex) {
                LoggOpportunity(ex, false, "GetChangesSince");
                return ReturnAsNoSuccessAndMessage(ex);
            }
        }

        private IActionResult ReturnAsNoSuccessAndMessage(Exception e) {
            // Error bodies are anonymous objects written by MVC's configured formatter, not binary
            // DataContract streams, so clients must check the 500 status before deserializing.
            return StatusCode(500, new { Success = false, Message = e.Message });
        }

        public Exception GetHttpException(Exception e) {
            return e;
        }

        [HttpPost]
        public IActionResult SupportsSync() {
            try {
                var args = GetArgsFromRequest<SupportsSync_Args>();

                var pmapper = GetPMapper();
                try {
                    using (new PersistenceTiming(TypeNamePrefix() + "SupportsSync")) {
                        var result = new SupportsSync_Result() {
                            SupportsSync = pmapper.SupportsSync
                        };
                        return ReturnAsStream(result);
                    }
                } finally {
                    ReturnPMapper(pmapper);
                }
            } catch (Exception ex) {
                LoggOpportunity(ex, false, "SupportsSync");
                return ReturnAsNoSuccessAndMessage(ex);
            }
        }

        [HttpPost]
        public IActionResult TimeForVersion() {
            try {
                var args = GetArgsFromRequest<TimeForVersion_Args>();

                var pmapper = GetPMapper();
                try {
                    using (new PersistenceTiming(TypeNamePrefix() + "TimeForVersion")) {
                        var result = new TimeForVersion_Result();
                        pmapper.TimeForVersion(args.Version, out result.TimeForVersion);
                        return ReturnAsStream(result);
                    }
                } finally {
                    ReturnPMapper(pmapper);
                }
            } catch (Exception ex) {
                LoggOpportunity(ex, false, "TimeForVersion");
                return ReturnAsNoSuccessAndMessage(ex);
            }
        }

        /// <summary>
        /// With the default false, Update calls pmapper.Update directly.
        /// </summary>
        protected virtual bool CheckUpdateOverride() {
            return false;
        }

        protected virtual void UpdateOverride(
            IPersistenceMapper originalpmapper,
            Datablock datablock,
            UpdatePrecondition precondition,
            out IdTranslationList translationList,
            out int version,
            out SyncVersion syncVersion,
            out UpdateResult result) {

            // A subclass that returns true from CheckUpdateOverride without overriding this method
            // reaches this exception, and the client receives a 500 response.
            throw new Exception("if CheckUpdateOverride return true this UpdateOverride must be overriden");
        }

        /// <summary>
        /// Lets Update accept request bodies of up to 900715200 bytes (about 859 MiB) instead of
        /// the server default.
        /// </summary>
        [HttpPost]
        [RequestFormLimits(MultipartBodyLengthLimit = 900715200)]
        [RequestSizeLimit(900715200)]
        public IActionResult Update() {
            try {
                var args = GetArgsFromRequest<Update_Args>();

                var pmapper = GetPMapper();
                try {
                    using (new PersistenceTiming(TypeNamePrefix() + "Update")) {
                        var result = new Update_Result();
                        // Checked on every request, so a subclass can switch paths per call.
                        if (CheckUpdateOverride()) {
                            // The override receives the borrowed mapper and must fill the same
                            // four out fields that the normal path fills.
                            UpdateOverride(
                                pmapper,
                                args.Datablock,
                                args.Precondition,
                                out result.TranslationList,
                                out result.Version,
                                out result.SyncVersion,
                                out result.Result);
                        } else {
                            pmapper.Update(
                                args.Datablock,
                                args.Precondition,
                                out result.TranslationList,
                                out result.Version,
                                out result.SyncVersion,
                                out result.Result);
                        }
                        // The serialized result carries the id translations, version, sync version
                        // and update outcome back to the client.
                        return ReturnAsStream(result);
                    }
                } finally {
                    ReturnPMapper(pmapper);
                }
            } catch (Exception ex) {
                // Logged with wasInWrite false even though this operation writes data.
                LoggOpportunity(ex, false, "Update");
                return ReturnAsNoSuccessAndMessage(ex);
            }
        }

        [HttpPost]
        public IActionResult VersionForTime() {
            try {
                var args = GetArgsFromRequest<VersionForTime_Args>();

                var pmapper = GetPMapper();
                try {
                    using (new PersistenceTiming(TypeNamePrefix() + "VersionForTime")) {
                        var result = new VersionForTime_Result();
                        // Maps a client clock time to a version number through the out field.
                        pmapper.VersionForTime(args.ClockTime, out result.Version);
                        return ReturnAsStream(result);
                    }
                } finally {
                    ReturnPMapper(pmapper);
                }
            } catch (Exception ex) {
                LoggOpportunity(ex, false, "VersionForTime");
                return ReturnAsNoSuccessAndMessage(ex);
            }
        }
        [HttpPost]
        public IActionResult FetchDataBlockWithCondition() {
            try {
                var args = GetArgsFromRequest<FetchDataBlockWithCondition_Args>();

                var pmapper = GetPMapper();
                try {
                    using (new PersistenceTiming(TypeNamePrefix() + "FetchDataBlockWithCondition")){
                        FetchDataBlockWithCondition_Result result = new FetchDataBlockWithCondition_Result();
                        // The mapper method is spelled FetchDatablockWithCondition, with different
                        // casing from this endpoint's name.
                        pmapper.FetchDatablockWithCondition(args.Condition, out Datablock datablock, args.MaxResults, args.Offset);
                        result.Result = datablock;
                        try{
                            IActionResult ret = ReturnAsStream(result);
                            return ret;
                        }finally{
                            // Uses the same dispose-after-serialize pattern as Fetch.
                            datablock.Dispose();
                        }
                    }
                } finally {
                    ReturnPMapper(pmapper);
                }
            } catch (Exception ex) {
                LoggOpportunity(ex, false, "FetchDataBlockWithCondition");
                return ReturnAsNoSuccessAndMessage(ex);
            }
        }
    }
}
