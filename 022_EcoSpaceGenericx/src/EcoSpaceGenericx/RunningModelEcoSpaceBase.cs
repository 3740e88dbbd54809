/*
 * Keeps a process-wide pool of running eco spaces, keyed by an application checksum, and builds
 * the model layer each pooled space runs on. Borrow and BorrowEqvivalentForLocalPrototyping set
 * static paths and call InternalBorrow, which reuses a free space with a matching creation
 * checksum or creates one. Creating a space goes through BorrowTheModelLayerES, which returns a
 * cached model layer, loads a trimmed copy saved on disk by an earlier run, or loads the full
 * modlr bytes and saves a trimmed copy for next time. ReturnEcoSpace moves a space back to the
 * free list and then disposes free spaces whose checksum is stale or which exceed the keep limit.
 * The free and taken lists, their counts and the cached model layer are static, so every instance
 * and thread shares them.
 */
using Eco.Actions.Runtime;
using Eco.Cache;
using Eco.Handles;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Modlr.Logic;
using Modlr.Logic.NoUI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

// ReSharper disable PartialTypeWithSinglePart
// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace
// ReSharper disable RedundantUsingDirective

namespace EcoSpaceGenericx
{ 
    /// <summary>
    /// To allow for partial classes only, the real class is in a separate class file
    /// </summary>
    public /* ECO_PARTIAL_MARKER */ abstract partial class RunningModelEcoSpaceBase : PrototypeEcoSpace, AppCompleteGeneric.IAppCompleteCommonEcoSpace, IExternalLateBoundService, IEcoSpaceExecutableByTurnkey
    {
        /// <summary>
        /// Keeps the view model and action creators for Init, which hands them to
        /// ViewModelDefinitionsInApplication.ExternalInit, and registers the cache of this space's
        /// FrontsidePolicy as the ICache service.
        /// </summary>
        public /* ECO_PARTIAL_MARKER */ RunningModelEcoSpaceBase(IEcoTypeSystem ecoTypeSystem, Dictionary<string, ViewModelRTCreator> viewModelRTCreators, ActionsRTCreator actionsRTCreator):base(ecoTypeSystem)
        {
            _viewModelRTCreators = viewModelRTCreators;
            _actionsRTCreator = actionsRTCreator;
            EcoServiceProvider.RegisterEcoService<ICache>(this.FrontsidePolicy.Cache);
        }
        Dictionary<string, Eco.ViewModel.Runtime.ViewModelRTCreator> _viewModelRTCreators;
        private Eco.Actions.Runtime.ActionsRTCreator _actionsRTCreator;

        protected abstract ITypeSystemService GetTypeSystemServiceForThisInstance();
        /// <summary>
        /// Goes through this instance's ITypeSystemService implementation, which
        /// GetTypeSystemProvider below backs with the subclass's
        /// GetTypeSystemServiceForThisInstance.
        /// </summary>
        public override IEcoTypeSystem TypeSystem => ((ITypeSystemService)this).TypeSystem;
        protected override ITypeSystemService GetTypeSystemProvider()
        {
            return GetTypeSystemServiceForThisInstance();
        }

        /// <summary>
        /// Called once on each newly created space by InternalBorrow, with viewModelsHasChanged
        /// coming from BorrowTheModelLayerES.
        /// </summary>
        public void Init(bool viewModelsHasChanged)
        {
            Type esType = GetType();
            // Locking the runtime Type object serializes view model setup across all instances of
            // the same concrete subclass, so two spaces of one type cannot run ExternalInit at
            // once.
            lock (esType)
            {
                if (viewModelsHasChanged)
                    ViewModelDefinitionsInApplication.ExternalInit(esType, this, _viewModelRTCreators, _actionsRTCreator);
            }
            // Registering this space as IExternalLateBoundService routes late-bound method calls
            // to Execute below; it happens whether or not the view models were reinitialized.
            RegisterEcoService<IExternalLateBoundService>(this);
        }

        public void UpdateDatabase()
        {
            // Does nothing when the space has no persistence or no dirty list; otherwise every
            // dirty object is written in one update.
            if (Persistence != null && DirtyList != null)
                Persistence.UpdateDatabaseWithList<IObjectInstance>(DirtyList.AllDirtyObjects());
        }

        public void Refresh()
        {
            EcoServiceHelper.GetEcoService<IPersistenceService>(this).Refresh(true);
        }

        /// <summary>
        /// Static fields hold pool state, paths and caches shared across all instances and threads.
        /// </summary>
        private static HashSet<string> _AvoidToEverCreate2TypeSystemsSinceThatWillDo2Codedress = new HashSet<string>();
        private static string _user;
        private static string _pwd;

        /// <summary>
        /// A space is in at most one of these lists: free spaces wait for reuse, taken spaces are
        /// borrowed; both are guarded by _EcoSpaceXListlock.
        /// </summary>
        private static List<DefaultEcoSpace> _freeEcoSpaceX = new List<DefaultEcoSpace>();
        private static List<DefaultEcoSpace> _takenEcoSpaceX = new List<DefaultEcoSpace>();
        private static ReaderWriterLockReporting _EcoSpaceXListlock = new ReaderWriterLockReporting();
        /// <summary>
        /// Checksums whose model has already been announced or loaded from disk in this process; a
        /// checksum absent here makes BorrowTheModelLayerES report the view models as changed.
        /// </summary>
        private static HashSet<string> SignaledAppChecksums= new HashSet<string>();
        private static string _LocalPrototypingModelFilePathAndName;
        private static string _CodeDressOverridePath;

        private static string _appDataDir;


        private static string[] _CodeDressAssemblies = null;

        private static PersistenceMapperXml _pmxml;
        private static string _checksumForpmxml;
        private static string _ModlrLeanLoadModel_modlr;
        private static string _ModlrLeanLoadModel_modlr_checksum;
        private static string _ModlrLeanComplete_directory;
        private static string _ModlrLeanComplete_file;
        /// <summary>
        /// The last model layer built and the checksum it was built for; BorrowTheModelLayerES
        /// returns it only while both match.
        /// </summary>
        private static ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams _cachedEms = null;
        private static string _cachedEmsAppCheckSum = null;
        /// <summary>
        /// Used only as a lock object so just one thread at a time builds or loads a model layer.
        /// </summary>
        private static List<string> _onlyHaveOneModelLayer = new List<string>();
        

        /// <summary>
        /// Checksum of the last trimmed model saved to disk, so one process saves each checksum
        /// only once in a row.
        /// </summary>
        private static string _workingchecksum = null;
        private static bool _HaveTriedToDeleteOld_ModlrLeanComplete_directory_OnceForThisSessionAlready = false;

        /// <summary>
        /// Upper bound on how many free spaces DeleteUnusedFreeEcoSpacesOfSameTypeWithWrongChecksum
        /// keeps; entries past this count are disposed.
        /// </summary>
        public static int TheCountOfFreeEcoSpacesToSave = 10;
        /// <summary>
        /// Runs once before first use of the type and installs implementations that later code
        /// depends on.
        /// </summary>
        static RunningModelEcoSpaceBase()
        {
            UISeparator.InstallImplementation(new UISeparatorImp());
            NorviRen.Net.Http.NorviRenRestLogic.Install();
        }
        /// <summary>
        /// Builds a fresh, active model layer from the type dictionary and, outside designer mode,
        /// loads the given modlr bytes into it; in History mode every class is then made versioned.
        /// </summary>
        public static ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams GetModelLayerForACApplicationVersion(byte[] modlrfile, string pathForTempAss, AppCompleteGeneric.ServerMode servermode)
        {
            try
            {
                ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams result;

                var typeDictionary = AppCompleteGenericCommon.Common.LoadTypeDictionary();
                result = new ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams(typeDictionary, null, null);
                result.Active = true;

                // In designer mode the modlr bytes are ignored and the empty but active model
                // layer is returned.
                if (DESIGNERMODE)
                    return result;

                //load the modlr file
                using (var ms =
                    Eco.Support.ReportingRecyclableMemoryStreamManager.Singleton.GetStream("modlrfile",
                        modlrfile, 0, Int32.MaxValue))
                {
                    // The temp assembly directory is created only when a path is given; an empty
                    // path skips it.
                    if (!string.IsNullOrEmpty(pathForTempAss))
                        Directory.CreateDirectory(pathForTempAss);
                    ModlrFileHandler.LoadModlrFile(result, ms, true, false,
                        "");
                }

                //Turn all versioned except if is NoHistory
                if (servermode == AppCompleteGeneric.ServerMode.History)
                {
                    TurnEMSIntoHistoryModel(result);
                }
                AppCompleteGenericCommon.Common.CentralLogging("CRCZIPLEN GetModelLayerForACApplicationVersion: " + pathForTempAss + " modlrfilebytearraylength:" + modlrfile.Length);
                return result;
            }
            catch (System.Exception E)
            {
                // Logs the path and byte length with the exception, then rethrows so callers still
                // see the failure.
                AppCompleteGenericCommon.Common.CentralLogging("CRCZIPLEN GetModelLayerForACApplicationVersion: " + pathForTempAss + " modlrfilebytearraylength:" + modlrfile.Length, E);
                throw;
            }
        }

        /// <summary>
        /// Overload for callers that do not need the list of code dressing changes; it passes an
        /// out variable and discards it.
        /// </summary>
        public static DefaultEcoSpace PrototypeRunGetNewRunningModelEcoSpace_Typed(String checksumstring, ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams ems, string pathForTempAss, StringBuilder logging, ref bool haserrors, string typestring, string[] codeDressAssemblies = null)
        {
            List<string> codeDressingChanges;
            return PrototypeRunGetNewRunningModelEcoSpace_Typed(checksumstring, ems, pathForTempAss, logging, ref haserrors, typestring, out codeDressingChanges, codeDressAssemblies);
        }

        /// <summary>
        /// Sets the Versioned tag to True on every class in the model layer that does not already
        /// have it, except classes tagged NoHistory, which are skipped and logged.
        /// </summary>
        public static void TurnEMSIntoHistoryModel(ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams ems)
        {
            IList<Class> allEntities =
                ems.Ocl.Evaluate("Class.allinstances").GetAsIList<Class>();
            foreach (Class c in allEntities)
            {
                if (!c.GetTaggedValueBool(EcoTaggedValues.Versioned.Tag))
                {
                    if (c.GetTaggedValueBool("NoHistory"))
                    {
                        AppCompleteGenericCommon.Common.CentralLogging("VERSIONED SKIPPED due to 'NoHistory'-tag  ON " + c.Name);
                        continue;
                    }
                    c.SetTaggedValue(EcoTaggedValues.Versioned.Tag, "True");
                    AppCompleteGenericCommon.Common.CentralLogging("VERSIONED SET ON " + c.Name);
                }
            }
        }

        /// <summary>
        /// Raised from BorrowTheModelLayerES the first time a checksum's model is loaded from the
        /// modlr provider, carrying the modlr bytes, checksum and database id string.
        /// </summary>
        public static event EventHandler<OnNewModelIsUsedForFirstTimeArgs> OnNewModelIsUsedForFirstTime;

        public bool DeactivatedAndDisposed { get; private set; }

        /// <summary>
        /// Stores the credentials in static fields, so the values are shared by all instances.
        /// </summary>
        public static void SetUserCredentials(String user, String pwd)
        {
            _user = user;
            _pwd = pwd;
        }

        /// <summary>
        /// Local prototyping entry point: records the app data directory and model file path,
        /// recomputes the lean paths, and borrows with a provider that always returns the given
        /// bytes and LocalPrototyping set to true.
        /// </summary>
        public static DefaultEcoSpace BorrowEqvivalentForLocalPrototyping(String appchecksum, byte[] modlrfile, NorviRen.NorviRenServer.DatabaseIdentity databaseIdentity, string modelFilePathAndName, string appDataDir)
        {
            _appDataDir = appDataDir;
            _LocalPrototypingModelFilePathAndName = modelFilePathAndName;
            InitLeanPaths();
            return InternalBorrow(appchecksum, () => modlrfile, true);
        }

        /// <summary>
        /// Gives a newly created space an XML persistence mapper whose file sits next to the local
        /// model or, in designer mode, in the app data directory.
        /// </summary>
        private static void ChangePMToLocalPrototyping(DefaultEcoSpace rmes)
        {
            if (!(((object) rmes) is IEcoSpaceExecutableByTurnkey ecospaceExecutableByTurnkey))
                throw new Exception("ecospaceExecutableByTurnkey == null");

            string modlrFilename = "";
            if (DESIGNERMODE)
            {
                modlrFilename = _appDataDir+Path.DirectorySeparatorChar.ToString() + "DesignerRebelData.xml";
            }
            else 
            {
                // ChangeExtension replaces the model file's extension, so a model at dir/App.modlr
                // maps to dir/App.PrototypeData.xml.
                modlrFilename = Path.ChangeExtension(_LocalPrototypingModelFilePathAndName, "PrototypeData.xml");
            }
            // One mapper is shared while the file name and the creation checksum stay the same; a
            // different file or checksum replaces the shared mapper with a new one.
            if (_pmxml != null
                && _pmxml.FileName==modlrFilename
                && ecospaceExecutableByTurnkey.CreationChecksum == _checksumForpmxml)
            {
                rmes.PersistenceMapper = _pmxml;
            }
            else
            {
                _checksumForpmxml = ecospaceExecutableByTurnkey.CreationChecksum;
                _pmxml = new PersistenceMapperXml();
                _pmxml.SyncHandler = new SyncHandler();
                rmes.PersistenceMapper = _pmxml;
                _pmxml.FileName = modlrFilename;
                // The handler captures the space passed on the call that created this mapper and
                // invalidates its objects when the file cache is found invalid and reread.
                _pmxml.OnFileBasedCacheDetectedInvalidAndReRead += (s, e) =>
                {
                    _pmxml.InvalidateAllInES(rmes);
                };
            }


        }
        /// <summary>
        /// Server entry point: records the code dress override path, extra code dress assemblies
        /// and app data directory in statics, recomputes the lean paths and borrows.
        /// </summary>
        public static DefaultEcoSpace Borrow(String appchecksum, Func<byte[]> modlrProvider, string codeDressOverridePath, string appDataDir, string[] codeDressAssemblies = null)
        {
            _CodeDressOverridePath = codeDressOverridePath;
            _CodeDressAssemblies = codeDressAssemblies;
            _appDataDir = appDataDir;
            InitLeanPaths();
            return InternalBorrow(appchecksum, modlrProvider);
        }
        /// <summary>
        /// Derives every lean-model path from _appDataDir, so it must run after _appDataDir is set;
        /// with /data the modlr file is /data/ModlrLeanLoadModel.modlr and the full model is
        /// /data/ModlrLeanComplete/ModlrLeanComplete.ecomdl.
        /// </summary>
        private static void InitLeanPaths()
        {
            _ModlrLeanLoadModel_modlr = _appDataDir + Path.DirectorySeparatorChar.ToString() + "ModlrLeanLoadModel.modlr";
            _ModlrLeanComplete_directory = _appDataDir + Path.DirectorySeparatorChar.ToString() + "ModlrLeanComplete";
            _ModlrLeanComplete_file = _appDataDir + Path.DirectorySeparatorChar.ToString() + "ModlrLeanComplete" + Path.DirectorySeparatorChar.ToString() + "ModlrLeanComplete.ecomdl";
            _ModlrLeanLoadModel_modlr_checksum = _appDataDir + Path.DirectorySeparatorChar.ToString() + "ModlrLeanLoadChecksum.xml";
        }
        /// <summary>
        /// Returns a borrowed space that is already in the taken list and active; the caller must
        /// give it back through ReturnEcoSpace.
        /// </summary>
        private static DefaultEcoSpace InternalBorrow(String appchecksum, Func<byte[]> modlrProvider, bool LocalPrototyping = false)
        {
            // Refuses to hand out any space once shutdown is flagged.
            if (AppCompleteGenericCommon.Common.ShutDownAndKillEverything)
                throw new Exception("Hard close");

            // The upgradeable read lock allows a scan of the free list that can turn into a write
            // for the move without another thread taking the same space.
            _EcoSpaceXListlock.EnterUpgradeableReadLock();
            try
            {
                foreach (DefaultEcoSpace rmes in _freeEcoSpaceX)
                {
                    // The first free space whose creation checksum equals the requested one is
                    // reused; the counts are recorded before the move, so they show the state
                    // before this borrow.
                    if ((rmes as IEcoSpaceExecutableByTurnkey).CreationChecksum == appchecksum)
                    {
                        FreeEcoSpaceCount = _freeEcoSpaceX.Count;
                        TakenEcoSpaceCount = _takenEcoSpaceX.Count;
                        _EcoSpaceXListlock.EnterWriteLock();
                        try
                        {
                            _freeEcoSpaceX.Remove(rmes);
                            _takenEcoSpaceX.Add(rmes);

                        }
                        finally
                        {
                            _EcoSpaceXListlock.ExitWriteLock();
                        }
                        rmes.Active = true;
                        // Returning from inside the foreach is what keeps the list change from
                        // breaking the enumeration.
                        return rmes;
                    }
                }
            }
            finally
            {
                _EcoSpaceXListlock.ExitUpgradeableReadLock();
            }

            // Reached only when no free space matches, so a new space is built.
            DefaultEcoSpace rmesCreated;

            {
                bool viewModelsHasChanged = false;

                ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams ems = BorrowTheModelLayerES(appchecksum, modlrProvider, NorviRen.NorviRenServer.DatabaseIdentity.A0, out viewModelsHasChanged);

                StringBuilder logging = new StringBuilder();
                bool haserrors = false;

                // The code dress directory is chosen by priority: the local prototyping model's
                // folder, then the override path, then empty in designer mode, else
                // ModelCodeAssemblies under the slot's assets path if it exists, else the default
                // temp directory.
                string pathForTempAss = AppCompleteGenericCommon.Common.DirectoryForTempAss();

                var appslot = AppSlotSettings.GetAppSlotSettings(NorviRen.NorviRenServer.DatabaseIdentity.A0);
                string defaultdir = appslot.AssetsTKPath;
                if (!string.IsNullOrEmpty(defaultdir) && System.IO.Directory.Exists(defaultdir + Path.DirectorySeparatorChar.ToString() + "ModelCodeAssemblies"))
                    pathForTempAss = defaultdir + Path.DirectorySeparatorChar.ToString() + "ModelCodeAssemblies";

                // Reset on every creation, so the static override is set only when the override
                // branch is taken this time.
                ModlrRunStuff.CodeDressOverridePath = "";

                if (!string.IsNullOrEmpty(_LocalPrototypingModelFilePathAndName))
                {
                    AppCompleteGenericCommon.Common.CentralLogging("Found LocalPrototypingModelFilePathAndName will use that for start for CodeDress " + _LocalPrototypingModelFilePathAndName);
                    pathForTempAss = Path.GetDirectoryName(_LocalPrototypingModelFilePathAndName);
                }
                else  if (!string.IsNullOrEmpty(_CodeDressOverridePath))
                {
                    AppCompleteGenericCommon.Common.CentralLogging("Found CodeDressOverridePath will use that for start for CodeDress " + _CodeDressOverridePath);
                    pathForTempAss = _CodeDressOverridePath;
                    ModlrRunStuff.CodeDressOverridePath = _CodeDressOverridePath;
                }
                else if (DESIGNERMODE)
                {
                    AppCompleteGenericCommon.Common.CentralLogging("Designer mode - no codedress");
                    pathForTempAss = "";
                }

                rmesCreated = PrototypeRunGetNewRunningModelEcoSpace_Typed(appchecksum, ems, pathForTempAss, logging,
                    ref haserrors, AppCompleteGenericCommon.Common.GetDBIdentityString(NorviRen.NorviRenServer.DatabaseIdentity.A0), 
                    _CodeDressAssemblies);

                AppCompleteGenericCommon.Common.CentralLogging("PrototypeRunGetNewRunningModelEcoSpace_Typed " + logging?.ToString());

                // Keeps the creation log in a static so it can be read after the borrow.
                LastLogFromCreationOfPrototypeEcoSpace = logging;

                (rmesCreated as IEcoSpaceExecutableByTurnkey).Init(viewModelsHasChanged);
                // Init must run first so the view model definitions of this type are set up before
                // the space is registered with ViewModelDefinitionsInApplication.
                ViewModelDefinitionsInApplication.Init(rmesCreated);

                // Only local prototyping borrows switch the new space to the XML persistence
                // mapper.
                if(LocalPrototyping)
                ChangePMToLocalPrototyping(rmesCreated);

                // The account view overrides are computed once per process unless something resets
                // the flag; each is set to a DWV link when a view model of that name exists for
                // this space type, else to an empty string.
                if (!AccountOverride_InitDoneForThisModel)
                {
                    AccountOverride_InitDoneForThisModel = true;
                    if (ViewModelDefinitionsInApplication.HasViewModel("AccountLogin", rmesCreated.GetType()))
                        AccountViewsOverride_AccountLogin = "DWV?v=AccountLogin&i=$null$";
                    else
                        AccountViewsOverride_AccountLogin = "";
                    if (ViewModelDefinitionsInApplication.HasViewModel("AccountRegister", rmesCreated.GetType()))
                        AccountViewsOverride_AccountRegister = "DWV?v=AccountRegister&i=$null$";
                    else
                        AccountViewsOverride_AccountRegister = "";
                    if (ViewModelDefinitionsInApplication.HasViewModel("AccountManage", rmesCreated.GetType()))
                        AccountViewsOverride_AccountManage = "DWV?v=AccountManage&i=$null$";
                    else
                        AccountViewsOverride_AccountManage = "";
                }


                // A new space goes straight into the taken list; the counts are read before the
                // add, so they show the pool before this space.
                _EcoSpaceXListlock.EnterWriteLock();
                try
                {
                    FreeEcoSpaceCount = _freeEcoSpaceX.Count;
                    TakenEcoSpaceCount = _takenEcoSpaceX.Count;
                    _takenEcoSpaceX.Add(rmesCreated);
                }
                finally
                {
                    _EcoSpaceXListlock.ExitWriteLock();
                }
                rmesCreated.Active = true;
                AppCompleteGenericCommon.Common.CentralLogging($"InternalBorrow NEW EcoSpace. Free ES: {FreeEcoSpaceCount}, Taken ES: {TakenEcoSpaceCount}");

            }


            return rmesCreated;
        }

        /// <summary>
        /// Returns the model layer for a checksum and reports through viewModelsHasChanged whether
        /// the checksum had not yet been signaled in this process.
        /// </summary>
        private static ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams BorrowTheModelLayerES(String appchecksum, Func<byte[]> modlrProvider, NorviRen.NorviRenServer.DatabaseIdentity databaseIdentity, out bool viewModelsHasChanged)
        {
            lock (_onlyHaveOneModelLayer)
            {
                // The flag is computed before the cache check, so it stays true for a checksum
                // that is loaded from disk on this call.
                viewModelsHasChanged = true;
                lock (SignaledAppChecksums)
                {
                    viewModelsHasChanged = !SignaledAppChecksums.Contains(appchecksum);
                }

                // Fast path: a checksum already signaled and matching the cached model layer
                // reuses it without touching disk or the provider.
                if (!viewModelsHasChanged && _cachedEms != null && _cachedEmsAppCheckSum == appchecksum)
                {
                    return _cachedEms;
                }

                ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams ems;

                // A trimmed model saved by an earlier run for the same checksum is loaded instead
                // of calling the provider; the checksum is marked signaled, but
                // OnNewModelIsUsedForFirstTime is not raised on this path.
                if (GetIsThereATrimmedModlrToLoadFromDiskFromLastRun(appchecksum))
                {
                    lock (SignaledAppChecksums)
                    {
                        var pathForTempAss1 = AppCompleteGenericCommon.Common.DirectoryForTempAss();
                        AppCompleteGeneric.ServerMode servermode = AppSlotSettings.GetAppSlotSettings(databaseIdentity).ServerMode;
                        var ems1 = GetTheTrimmedModlrToLoadFromDiskFromLastRun(appchecksum, pathForTempAss1, servermode);
                        _cachedEms = ems1;
                        _cachedEmsAppCheckSum = appchecksum;
                        SignaledAppChecksums.Add(appchecksum);
                        return _cachedEms;
                    }
                }

                string pathForTempAss = AppCompleteGenericCommon.Common.DirectoryForTempAss();
                AppCompleteGeneric.ServerMode servermode2 = AppSlotSettings.GetAppSlotSettings(databaseIdentity).ServerMode;
                // Full load from the provider's bytes, then a trimmed copy is written for the next
                // run.
                ems = GetModelLayerForACApplicationVersion(modlrProvider.Invoke(), pathForTempAss,servermode2);
                _cachedEms = ems;
                _cachedEmsAppCheckSum = appchecksum;
                SaveATrimmedModlrToLoadFromDiskOnNextRun(appchecksum,ems);

                lock (SignaledAppChecksums)
                {
                    // The checksum is added to SignaledAppChecksums only when the view models
                    // changed and a handler is subscribed; with no subscriber the same checksum
                    // stays unsignaled and later calls report a change again.
                    if (viewModelsHasChanged)
                    if (OnNewModelIsUsedForFirstTime != null)
                    {
                        SignaledAppChecksums.Add(appchecksum);
                        // The provider is invoked a second time here to put the modlr bytes into
                        // the event arguments.
                        OnNewModelIsUsedForFirstTime?.Invoke(null,
                            new OnNewModelIsUsedForFirstTimeArgs { 
                                Modlrfile = modlrProvider.Invoke(), 
                                Appchecksum = appchecksum,
                                DatabaseID =AppCompleteGenericCommon.Common.GetDBIdentityString (databaseIdentity)});
                    }
                }
                
                return _cachedEms;
            }
            
        }

        /// <summary>
        /// Writes the full model to the ModlrLeanComplete directory, then strips diagrams and
        /// layout from the model layer and saves that as the lean modlr file with a checksum file
        /// beside it.
        /// </summary>
        private static void SaveATrimmedModlrToLoadFromDiskOnNextRun(string appchecksum, ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams ems)
        {
            if (_workingchecksum == appchecksum)
            {
                return ;
            }
            // A second call with the same checksum returns at once, so one process saves each
            // checksum only once in a row.
            _workingchecksum = appchecksum; //avoid double save in a single session


            // The old complete directory is removed once per process; failures to delete are
            // ignored and the directory is recreated below anyway.
            if (!_HaveTriedToDeleteOld_ModlrLeanComplete_directory_OnceForThisSessionAlready)
            {
                _HaveTriedToDeleteOld_ModlrLeanComplete_directory_OnceForThisSessionAlready = true;
                if (Directory.Exists(_ModlrLeanComplete_directory))
                {
                    try
                    {
                        Directory.Delete(_ModlrLeanComplete_directory, true);
                    }
                    catch
                    {

                    }
                }
            }

            Directory.CreateDirectory(_ModlrLeanComplete_directory);
            EcoMdlHandlerBase ecomdlHandler =
                new EcoMdlHandlerBase(ems);
            ecomdlHandler.Save(_ModlrLeanComplete_file, () => {  }, () => {  }, false, false);

            // Loads dynamic view models from the complete model just saved, the same directory
            // GetTheTrimmedModlrToLoadFromDiskFromLastRun reads them from.
            Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.InitDynamicViewModels(_ModlrLeanComplete_directory);

            string defaultLeanModlrFile = _ModlrLeanLoadModel_modlr;
            // ToArray snapshots each set before deleting from it; all diagrams except attribute
            // state diagrams are deleted.
            foreach (var a in ems.Extents.AllInstances<TelmeVan.AbstractDiagram>().ToArray())
            {
                if (a is TelmeVan.AttributeStateDiagram)
                    continue;
                a.AsIObject().Delete();
            }

            // For every span, the columns of nested items, its own columns and its placing
            // container are deleted.
            foreach (var s in ems.Extents.AllInstances<TelmeVan.Span>().ToArray())
            {
                foreach (var x in s.Nesting.ToArray())
                {
                    foreach (var c in x.OwnedColumns.ToArray())
                        c.AsIObject().Delete();
                }

                foreach (var c in s.OwnedColumns.ToArray())
                    c.AsIObject().Delete();

                if (s.PlacingContainer != null)
                    s.PlacingContainer.AsIObject().Delete();

            }
            // These deletions act on the same model layer the caller caches and hands out, so it
            // is trimmed before being returned.
            ModlrFileHandler.SaveModlrFile(ems, defaultLeanModlrFile, false, true, false, () => { }, () => { });


            // The checksum file is written only if the lean modlr file exists, so a checksum is
            // never recorded without a model to load.
            if (File.Exists(defaultLeanModlrFile))
            {
                if (File.Exists(_ModlrLeanLoadModel_modlr_checksum))
                {
                    File.Delete(_ModlrLeanLoadModel_modlr_checksum);
                }

                // Writes a root element whose checksum attribute holds appchecksum, the value
                // GetIsThereATrimmedModlrToLoadFromDiskFromLastRun compares later.
                XDocument xdoc = XDocument.Parse("<root checksum='xx'/>");
                xdoc.Root.Attribute("checksum").Value = appchecksum;
                xdoc.Save(_ModlrLeanLoadModel_modlr_checksum);
            }


        }

        /// <summary>
        /// Reads the lean modlr saved earlier and loads dynamic view models from the complete model
        /// directory before building the model layer.
        /// </summary>
        private static ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams GetTheTrimmedModlrToLoadFromDiskFromLastRun(string appchecksum, string pathForTempAss,AppCompleteGeneric.ServerMode servermode)
        {
            byte[] modlrFileFromDisk = File.ReadAllBytes(_ModlrLeanLoadModel_modlr);

            Eco.ViewModel.Runtime.ViewModelDefinitionsInApplication.InitDynamicViewModels(_ModlrLeanComplete_directory);
            var appslot = AppSlotSettings.GetAppSlotSettings(NorviRen.NorviRenServer.DatabaseIdentity.A0);

                
            // Points the A0 slot's assets path at the parent of the app data directory;
            // InternalBorrow later reads this path to look for ModelCodeAssemblies.
            appslot.AssetsTKPath = _appDataDir + Path.DirectorySeparatorChar.ToString() + "..";
            return GetModelLayerForACApplicationVersion(modlrFileFromDisk, pathForTempAss, servermode);
        }

        /// <summary>
        /// True only when the checksum file exists, has a root element, and its checksum attribute
        /// equals appchecksum; a missing file, root or attribute gives false.
        /// </summary>
        private static bool GetIsThereATrimmedModlrToLoadFromDiskFromLastRun(string appchecksum)
        {
            if (File.Exists(_ModlrLeanLoadModel_modlr_checksum))
            {
                XDocument xdoc = XDocument.Load(_ModlrLeanLoadModel_modlr_checksum);
                if (xdoc.Root != null)
                {
                    var checksumL = xdoc.Root.Attribute("checksum");
                    if (checksumL != null)
                    {
                        if (checksumL.Value == appchecksum)
                        {
                            return true;
                        }
                    }
                }


            }
            return false;
        }

        public static StringBuilder LastLogFromCreationOfPrototypeEcoSpace { get; private set; }
        public static StringBuilder LastLogFromCreationOfPrototypeTypeSystem { get; private set; }

        /// <summary>
        /// A null argument is ignored; returning a space that is not in the taken list throws,
        /// after the space has already been deactivated.
        /// </summary>
        public static void ReturnEcoSpace(DefaultEcoSpace ecoSpaceX)
        {
            if (ecoSpaceX == null)
                return;
            // Dirty objects may be left unsaved on deactivation, and async handling is turned off
            // before the space goes back to the free list.
            ecoSpaceX.AllowDeactivateDirty = true;
            ecoSpaceX.Active = false;
            ecoSpaceX.GetAsyncSupportService().TurnOffAsyncHandling();
            _EcoSpaceXListlock.EnterWriteLock();
            try
            {
                if (_takenEcoSpaceX.IndexOf(ecoSpaceX) == -1)
                {

                    throw new Exception("Return of untaken RunningModelEcoSpace");
                }

                _takenEcoSpaceX.Remove(ecoSpaceX);
                _freeEcoSpaceX.Add(ecoSpaceX);
            }
            finally
            {
                _EcoSpaceXListlock.ExitWriteLock();
            }
            // Each return prunes free spaces of the returned type whose checksum differs from the
            // latest one this space reports.
            DeleteUnusedFreeEcoSpacesOfSameTypeWithWrongChecksum(
                ecoSpaceX.GetType(), (ecoSpaceX as IEcoSpaceExecutableByTurnkey).GetLatestAvailableChecksum());
        }

        /// <summary>
        /// Under the write lock, disposes free spaces of the given type whose creation checksum is
        /// stale, and counts every other free space, of any type; spaces beyond
        /// TheCountOfFreeEcoSpacesToSave in list order are disposed too.
        /// </summary>
        private static void DeleteUnusedFreeEcoSpacesOfSameTypeWithWrongChecksum(Type esTypeToCheck,
            string checksumToKeep)
        {
            _EcoSpaceXListlock.EnterWriteLock();
            try
            {
                int countLeftOfWantedChecksum = 0;
                foreach (var fraw in _freeEcoSpaceX.ToArray())
                {
                    if(!(((object)fraw) is IEcoSpaceExecutableByTurnkey f))
                        throw new Exception("ecospaceExecutableByTurnkey == null");

                    if (fraw.GetType() == esTypeToCheck
                        && f.CreationChecksum != checksumToKeep)
                    {
                        _freeEcoSpaceX.Remove(fraw);
                        AppCompleteGenericCommon.Common.CentralLogging("Disposing unused ECOSpace with checksum " +
                                                    f.CreationChecksum +
                                                    " of type " + esTypeToCheck.Name);
                        f.CleanForFreeAndDispose();
                    }
                    else
                    {
                        // With the limit at 10 and twelve kept entries, the eleventh and twelfth
                        // in list order are removed and disposed.
                        countLeftOfWantedChecksum++;
                        if (countLeftOfWantedChecksum > TheCountOfFreeEcoSpacesToSave)
                        {
                            _freeEcoSpaceX.Remove(fraw);
                            AppCompleteGenericCommon.Common.CentralLogging("Disposing unused ECOSpace with checksum " +
                                                                           f.CreationChecksum +
                                                                           " of type " + esTypeToCheck.Name + " since we had "+ TheCountOfFreeEcoSpacesToSave.ToString() + " already");

                            f.CleanForFreeAndDispose();
                        }
                    }



                }
            }
            finally
            {
                _EcoSpaceXListlock.ExitWriteLock();
            }
        }



        /// <summary>
        /// The interface members forward to the protected members of the base space, so pool code
        /// working through IEcoSpaceExecutableByTurnkey can reach them.
        /// </summary>
        void IEcoSpaceExecutableByTurnkey.SetCreationChecksum(string checksumstring) =>
            base.SetCreationChecksum(checksumstring);

        Eco.Handles.CodeDressingEnum IEcoSpaceExecutableByTurnkey.CodeDressing
        {
            get => CodeDressing;
            set => CodeDressing = value;
        }

        string IEcoSpaceExecutableByTurnkey.CodeDressingInfo => CodeDressingInfo;

        DateTime IEcoSpaceExecutableByTurnkey.CodeDressingLatestCodeChangeTime
        {
            get => CodeDressingLatestCodeChangeTime;
            set => CodeDressingLatestCodeChangeTime = value;
        }

        abstract public string GetLatestAvailableChecksum();

        /// <summary>
        /// The flag is set before disposing, so code holding the space can see it was disposed on
        /// purpose by the pool.
        /// </summary>
        public void CleanForFreeAndDispose()
        {
            DeactivatedAndDisposed = true;
            this.Dispose(true);
        }

        /// <summary>
        /// Maps A0, A1 and A2 to their concrete space types; any other identity gives null.
        /// </summary>
        public static Type GetTypeFromDBId(NorviRen.NorviRenServer.DatabaseIdentity databaseID)
        {
            switch (databaseID)
            {
                case NorviRen.NorviRenServer.DatabaseIdentity.A0:
                    return typeof(RunningModelEcoSpace_A0);
                case NorviRen.NorviRenServer.DatabaseIdentity.A1:
                    return typeof(RunningModelEcoSpace_A1);
                case NorviRen.NorviRenServer.DatabaseIdentity.A2:
                    return typeof(RunningModelEcoSpace_A2);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reverse of GetTypeFromDBId that also maps the admin space type to Admin; any other type
        /// throws, naming the type.
        /// </summary>
        public static NorviRen.NorviRenServer.DatabaseIdentity GetDBIdFromType(Type ecoSpaceType)
        {
            if (ecoSpaceType == typeof(RunningModelEcoSpace_A0))
                return NorviRen.NorviRenServer.DatabaseIdentity.A0;
            else
            if (ecoSpaceType == typeof(RunningModelEcoSpace_A1))
                return NorviRen.NorviRenServer.DatabaseIdentity.A1;
            else
            if (ecoSpaceType == typeof(RunningModelEcoSpace_A2))
                return NorviRen.NorviRenServer.DatabaseIdentity.A2;
            else
            if (ecoSpaceType == typeof(AppCompleteGeneric.AppCompleteAdminEcoSpace))
                return NorviRen.NorviRenServer.DatabaseIdentity.Admin;
            else
                throw new Exception("GetDBIdFromType " + ecoSpaceType.Name);
        }

        public event EventHandler<OnIExternalLateBoundServicePatternCheckArgs> OnIExternalLateBoundServicePatternCheck;

        /// <summary>
        /// Handles late-bound method calls: subscribers get the space, classifier, object, method
        /// and variables and may set a result, and the first non-null result after all handlers
        /// have run is returned.
        /// </summary>
        public IElement Execute(IClassifier classifier, IObject theobject, IMethod method,
            IModifiableVariableList variableList)
        {
            if (OnIExternalLateBoundServicePatternCheck != null)
            {
                OnIExternalLateBoundServicePatternCheckArgs args = new OnIExternalLateBoundServicePatternCheckArgs();

                args.es = this;
                args.classifier = classifier;
                args.theobject = theobject;
                args.method = method;
                args.variableList = variableList;
                args.result = null;

                OnIExternalLateBoundServicePatternCheck?.Invoke(this, args);

                if (args.result != null)
                    return args.result;
            }

            // With no result, a method with a return type gets a new variable of that type holding
            // a null object, and a method without one gets null.
            if (method.ReturnType != null)
            {
                IElement element = VariableFactory.CreateVariable(method.ReturnType);
                element.AsObject = null;
                return element;
            }
            return null;
        }


        /// <summary>
        /// Updated only in InternalBorrow, before the lists change, so both counts lag the real
        /// list sizes by one operation.
        /// </summary>
        public static int FreeEcoSpaceCount { get; private set; }

        public static int TakenEcoSpaceCount { get; private set; }

        private static bool _DESIGNERMODE = false;
        /// <summary>
        /// When true, the model layer is left empty, no code dress path is used, and local
        /// prototyping data goes to DesignerRebelData.xml in the app data directory.
        /// </summary>
        public static bool DESIGNERMODE
        {
            get
            {
                return _DESIGNERMODE;
            }
            set
            {
                _DESIGNERMODE = value;
            }
        }

        /// <summary>
        /// Publicly settable, so setting it back to false makes the next new space recompute the
        /// account view overrides.
        /// </summary>
        public static bool AccountOverride_InitDoneForThisModel { get; set; }

        public static string AccountViewsOverride_AccountLogin { get; private set; }
        public static string AccountViewsOverride_AccountRegister { get; private set; }

        public static string AccountViewsOverride_AccountManage { get; private set; }
    }
}
