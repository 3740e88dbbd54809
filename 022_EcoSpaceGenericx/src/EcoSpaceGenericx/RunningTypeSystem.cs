/*
 * Caches type systems and their services per slot string for the whole process, in five
 * dictionaries that share a key and are guarded by locking _etsDict. An entry counts only for the
 * checksum it was built from. EnsureETSandTSSForAX borrows an admin space, finds the started
 * application for the slot and its current version, and returns the cached type system when the
 * checksums match. Otherwise it builds a new one from the version's model file and stores it.
 * Running-model spaces call EnsureTypeSystemProvider or GetTypeSystemServiceTypeString, both of
 * which fall back to that build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eco.UmlRt;
using Eco.Ocl.Impl;
using Eco.Framework;
using Eco.ObjectRepresentation;
using Eco.Services;
using AppCompleteGeneric;
using ModlrExtendedModelLayer;
using Eco.Modlr.ModelEditor.Logic;
using AppCompleteGenericCommon;
using Eco.Handles;

namespace EcoSpaceGenericx
{
    public class RunningTypeSystem
    {
        /// <summary>
        /// The five dictionaries use the same keys and are added and removed together by
        /// UpdateETSandTSS and ForgetETS.
        /// </summary>
        protected static Dictionary<string, IEcoTypeSystem> _etsDict = new Dictionary<string, IEcoTypeSystem>();
        protected static Dictionary<string, string> _etsDictCreationChecksum = new Dictionary<string, string>();
        protected static Dictionary<string, ITypeSystemService> _typeSystemProviderDict = new Dictionary<string, ITypeSystemService>();

        protected static Dictionary<string, CodeDressingEnum> _etsDictCodeDressing = new Dictionary<string, CodeDressingEnum>();
        protected static Dictionary<string, DateTime> _etsDictCodeDressingTime = new Dictionary<string, DateTime>();

        /// <summary>
        /// Returns null, leaving tss null, when the application is missing, not started, has no
        /// current version, or the build fails. The borrowed admin space is returned in the finally
        /// block on every path.
        /// </summary>
        public static IEcoTypeSystem EnsureETSandTSSForAX(string databaseIdString, out Eco.Services.ITypeSystemService tss)
        {
            IEcoTypeSystem ets = null;
            tss = null;

            var adminEcospace = AppCompleteAdminEcoSpace.Borrow(false);
            try
            {
                // Activates and refreshes the space so the extent query below sees current server
                // data.
                adminEcospace.Active = true;
                adminEcospace.Refresh();

                ACApplication.EnsureApp(adminEcospace, Common.GetDatabaseIdFromString(databaseIdString)); // The given name must have been created to be used - since this may create a new empty appCompleteGeneric

                var collclass = adminEcospace.EcoServiceProvider.GetEcoService<IExtentService>().AllInstances<ACApplication>();
                var bestGuess = Common.GetBestGuessColdStartCodeDress();

                // Matches the database identity string exactly and takes the first hit.
                var acapp = collclass.Where(aa => aa.DatabaseIdentity == databaseIdString).Select(aa => aa).FirstOrDefault();
                if (acapp != null && acapp.State == ACApplication.Eco_StateMachineConsts.Started.Name && acapp.CurrentVersion != null)
                {

                    ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams eclay = RunningModelEcoSpaceBase.GetModelLayerForACApplicationVersion(acapp.CurrentVersion.ModlrFile, bestGuess, acapp.ServerMode);

                    StringBuilder warnSb = new StringBuilder();
                    bool failed = false;
                    // This will load our initial content by the static methods - so no need to simulate this here

                    // Check for cache
                    LookupETSandTSS(databaseIdString, acapp.GetCurrentCheckSumstring(), out ets, out tss, out var c, out var t);
                    if(ets!=null)
                        return ets;// - If OK then we may return a cached ets

                    AssemblyHandling.EnsureAssemblyResolveSet();

                    ets = ModlrRunStuff.PrototypeRunGetNewEcoTypeSystem(eclay,bestGuess, warnSb, ref failed, out tss, out CodeDressingEnum codedressing, out DateTime latestCodeChangeTime, true); // should not throw, maybe return errors on ets.
                    // A failed build returns null and stores nothing, so the next call tries
                    // again.
                    if (failed)
                    {
                        return null;
                    }

                    // The database identity string becomes the cache key, which is why slot
                    // strings such as "A0" work as keys elsewhere.
                    UpdateETSandTSS(databaseIdString, acapp.GetCurrentCheckSumstring(), ets, tss, codedressing, latestCodeChangeTime);

                }


            }
            finally
            {
                AppCompleteAdminEcoSpace.BorrowedReturn(adminEcospace);
            }


            return ets;
        }

        /// <summary>
        /// Removes an entry only if it was built from the given checksum, so an entry already
        /// rebuilt from a different checksum stays.
        /// </summary>
        public static void ForgetETS(string typestring,string checksumstring)
        {
            lock (_etsDict)
            {
                _etsDictCreationChecksum.TryGetValue(typestring, out string s);
                if (s == checksumstring)
                {
                    Common.CentralLogging("ForgetETS " + typestring + " " + checksumstring + ", Only reason for forgetting ETS is that if it was created before codedress was initiated");

                    _etsDictCreationChecksum.Remove(typestring);
                    if (_etsDict.ContainsKey(typestring))
                        _etsDict.Remove(typestring);

                    if (_typeSystemProviderDict.ContainsKey(typestring))
                        _typeSystemProviderDict.Remove(typestring);

                    if (_etsDictCodeDressing.ContainsKey(typestring))
                        _etsDictCodeDressing.Remove(typestring);

                    if (_etsDictCodeDressingTime.ContainsKey(typestring))
                        _etsDictCodeDressingTime.Remove(typestring);

                }
            }
        }

        /// <summary>
        /// On a checksum mismatch every output is cleared: null services, Transient and
        /// DateTime.MinValue. A missing entry reads as a null checksum, so it is a mismatch unless
        /// the caller also passes null.
        /// </summary>
        internal static void LookupETSandTSS(string typestring,string checksumstring, out IEcoTypeSystem ets, out Eco.Services.ITypeSystemService tss, out CodeDressingEnum codedressing, out DateTime latestCodeChangeTime)
        {

            lock (_etsDict)
            {
                _etsDict.TryGetValue(typestring, out ets);
                _etsDictCreationChecksum.TryGetValue(typestring, out string s);
                if(s!=checksumstring)
                {
                    ets = null;
                    tss = null;
                    codedressing = CodeDressingEnum.Transient;
                    latestCodeChangeTime = DateTime.MinValue;
                    return;
                }
                _typeSystemProviderDict.TryGetValue(typestring, out tss);
                _etsDictCodeDressing.TryGetValue(typestring, out codedressing);
                _etsDictCodeDressingTime.TryGetValue(typestring, out latestCodeChangeTime);
            }


        }

        /// <summary>
        /// Returns DateTime.MinValue for a slot with no cached entry.
        /// </summary>
        public static DateTime GetLatestAvailableCodeDressFor(string typestring)
        {
            DateTime latestCodeChangeTime =DateTime.MinValue;
            _etsDictCodeDressingTime.TryGetValue(typestring, out latestCodeChangeTime);

            return latestCodeChangeTime;
        }
        /// <summary>
        /// Returns the literal "-empty-" when nothing is cached for the slot.
        /// </summary>
        public static string GetLatestAvailableChecksumFor(string typestring)
        {
            if (_etsDictCreationChecksum.TryGetValue(typestring, out string checksumstring))
                return checksumstring;
            else
                return "-empty-";
        }

        /// <summary>
        /// Replaces all five entries under one lock, so readers that take the lock never see a mix
        /// of old and new values. Existence is checked through _etsDict alone.
        /// </summary>
        internal static void UpdateETSandTSS(string typestring,string checksumstring, IEcoTypeSystem ets, Eco.Services.ITypeSystemService tss, CodeDressingEnum codedressing, DateTime latestCodeChangeTime)
        {
            lock (_etsDict)
            {
                if (_etsDict.ContainsKey(typestring))
                {
                    _etsDict.Remove(typestring);
                    _typeSystemProviderDict.Remove(typestring);
                    _etsDictCreationChecksum.Remove(typestring);

                    _etsDictCodeDressing.Remove(typestring);
                    _etsDictCodeDressingTime.Remove(typestring);

                }
                _etsDict.Add(typestring, ets);
                _typeSystemProviderDict.Add(typestring, tss);
                _etsDictCreationChecksum.Add(typestring, checksumstring);

                _etsDictCodeDressing.Add(typestring, codedressing);
                _etsDictCodeDressingTime.Add(typestring, latestCodeChangeTime);
            }
        }

        /// <summary>
        /// Wraps a type system in its own service provider, which holds this service and the OCL,
        /// OCL PS, action language and variable factory services built on the same type system.
        /// </summary>
        public class TypeSystemServiceImpl : ITypeSystemService
        {
            private Eco.Framework.EcoServiceProvider m_ServiceProvider = new Eco.Framework.EcoServiceProvider();
            private string _databaseID = null;
            private IEcoTypeSystem _ets = null;
            private OclServiceImpl m_StaticOclService;
            public TypeSystemServiceImpl(string databaseID,IEcoTypeSystem ets)
            {
                _databaseID = databaseID;
                _ets = ets;
                // The OCL support gets this provider so the services registered below can reach
                // one another through it.
                OclSupport os = new OclSupport(_ets);
                os.ServiceProvider = m_ServiceProvider;
                m_StaticOclService = new OclServiceImpl(os);
                IOclPsService ocePsService = new Eco.Ocl.Impl.OclPsServiceImpl(os);
                IActionLanguageService actionLangService = new Eco.Ocl.Impl.ActionServiceImpl(os);
                Eco.Services.Impl.VariableFactoryServiceImpl variableFactoryService = new Eco.Services.Impl.VariableFactoryServiceImpl(_ets);
                variableFactoryService.ServiceProvider = m_ServiceProvider;

                m_ServiceProvider.RegisterEcoService<ITypeSystemService>(this);
                m_ServiceProvider.RegisterEcoService<IOclTypeService>(m_StaticOclService);
                m_ServiceProvider.RegisterEcoService<IOclPsTypeService>(ocePsService);
                m_ServiceProvider.RegisterEcoService<IActionLanguageTypeService>(actionLangService);
                m_ServiceProvider.RegisterEcoService<IVariableFactoryService>(variableFactoryService);
            }
            #region Implementation of ITyupeSystemServiceProvider
            public IEcoServiceProvider StaticEcoServices
            {
                get
                {
                    return m_ServiceProvider;
                }
            }


            public IEcoTypeSystem TypeSystem
            {
                get
                {
                    return _ets;
                }
            }

            #endregion

        }

        /// <summary>
        /// On a cache miss the slot string is used as the database identity for a build. The result
        /// is read straight from the dictionary, so if nothing was stored the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        internal static ITypeSystemService EnsureTypeSystemProvider(string typestring, string checksumstring, IEcoTypeSystem ets)
        {
            LookupETSandTSS(typestring, checksumstring, out IEcoTypeSystem _ets, out ITypeSystemService tssstat, out CodeDressingEnum codedressing, out DateTime latestCodeChangeTime);

            if (_ets == null)
            {
                _ets = EnsureETSandTSSForAX(typestring, out tssstat);
            }
            
            return _typeSystemProviderDict[typestring];
        }

        /// <summary>
        /// Finds the key by reference equality with a linear scan; returns "" when no entry holds
        /// the type system.
        /// </summary>
        public static string GetTypestringFromTypeSystem(IEcoTypeSystem ts)
        {
            foreach(var p in _etsDict)
            {
                if (p.Value == ts)
                    return p.Key;
            }
            return "";
        }


        /// <summary>
        /// A cached service is returned whatever its checksum; only a missing key triggers a build.
        /// The lock is held during the build, and because monitor locks are reentrant, the nested
        /// locks in LookupETSandTSS and UpdateETSandTSS do not block this thread.
        /// </summary>
        internal static ITypeSystemService GetTypeSystemServiceTypeString(string typestring)
        {
            ITypeSystemService tss = null;

            lock (_etsDict)
            {
                if (!_typeSystemProviderDict.TryGetValue(typestring, out tss))
                {
                    var _ets = EnsureETSandTSSForAX(typestring, out tss);
                    if (_ets == null)
                        throw new Exception("Cannot get a TypeSystem for slot " + typestring + " Is it started?, Version set?");

                }
                return tss;
            }
        }

    }
}
