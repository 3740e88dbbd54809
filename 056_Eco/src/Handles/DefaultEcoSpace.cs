/*
 * Builds and runs a complete object space: the constructors create the cache, undo, persistence,
 * fetch and service implementations, and Initialize wires them to each other through the frontside
 * policy, registers each one under its interface in the EcoServiceProvider and adds it to
 * MandatoryParts. Setting Active to true borrows a persistence mapper when a PersistenceMapper is
 * assigned, can create the optimistic-locking handlers, activates the parts and makes sure
 * singleton instances exist; setting it to false undoes these steps in reverse. Serialize and
 * Deserialize write and check a header, a version and the type-system checksum, then each part's
 * state in a fixed order. The remaining members read model-driven settings and model-pattern
 * checks lazily and cache the results on the instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Text;
using Eco.Cache;
using Eco.ObjectImplementation;
using Eco.FrameworkImpl.OptimisticLocking;
using Eco.Framework;
using Eco.Framework.DefaultImpl;
using Eco.Framework.Impl;
using Eco.Framework.Impl.Frontside;
using Eco.FrameworkImpl.LockRegions;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.Services.Impl;
using Eco.Subscription;
using Eco.Support;
using Eco.UmlRt;
using Eco.Globalization;

namespace Eco.Handles
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Runtime.InteropServices.GuidAttribute("1CF6799C-6E7F-464B-8F46-60F2F76C1DE8")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.ComponentModel.Designer(
	"Eco.Handles.Design.EcoSpaceDesigner, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c",
	typeof(IRootDesigner))]
    [System.ComponentModel.ToolboxItem(false)]
    [Eco.DesignTimeAttributes.ComponentHelpAttribute("Eco.Handles.Design.EcoSpaceInspector", "Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
    public class DefaultEcoSpace : EcoSpace, IExecutionAndDebug, INorviRenMiscSettings, ITypeSystemService
    {
        /////////////////////
        // Mandatory parts //
        ////////////////////

        bool m_AllowDeactivateDirty;
        /// <summary>
        /// Filled by Initialize. The Active setter activates and deactivates this list before
        /// OptionalParts, and CleanForFree empties it.
        /// </summary>
        private readonly EcoSpacePartList m_MandatoryParts = new EcoSpacePartList();
        protected EcoSpacePartList MandatoryParts { get { return this.m_MandatoryParts; } }
        /// <summary>
        /// Nothing in this class adds to this list, yet Active and CleanForFree handle it together
        /// with MandatoryParts, so a part a subclass adds here follows the same lifetime.
        /// </summary>
        private readonly EcoSpacePartList m_OptionalParts = new EcoSpacePartList();
        protected EcoSpacePartList OptionalParts { get { return this.m_OptionalParts; } }
        /// <summary>
        /// The mapper instance borrowed from PersistenceMapper in Setup and handed back when the
        /// space deactivates. It is non-null only after Setup has run on a persistent space.
        /// </summary>
        Eco.Persistence.IPersistenceMapper m_IPersistenceMapper;
        private Framework.Impl.CacheImpl m_CacheImpl;
        protected Framework.Impl.CacheImpl DefaultCacheImpl { get { return this.m_CacheImpl; } }
        private Services.Impl.UndoImpl m_UndoImpl;
        protected Services.Impl.UndoImpl DefaultUndoImpl { get { return this.m_UndoImpl; } }
        private Framework.DefaultImpl.PersistenceHandlerImpl m_PersistenceHandlerImpl;
        protected Framework.DefaultImpl.PersistenceHandlerImpl DefaultPersistenceHandlerImpl { get { return this.m_PersistenceHandlerImpl; } }
        private Framework.DefaultImpl.FetchedBlockHandler m_FetchHandlerImpl;
        protected Framework.DefaultImpl.FetchedBlockHandler DefaultFetchHandlerImpl { get { return this.m_FetchHandlerImpl; } }
        /// <summary>
        /// Created only by Setup, and only when the space is persistent and OptimisticLocking is
        /// on; otherwise it stays null. Deactivation sets it back to null, so each activation
        /// builds a new handler.
        /// </summary>
        private OptimisticLockHandler m_OptimisticLockHandlerImpl;
        protected OptimisticLockHandler DefaultOptimisticLockHandlerImpl { get { return this.m_OptimisticLockHandlerImpl; } }
        /// <summary>
        /// Lifetime matches m_OptimisticLockHandlerImpl: Setup creates it under the same condition
        /// and deactivation discards it.
        /// </summary>
        private TBoldRegionFactory m_RegionFactoryImpl;
        protected TBoldRegionFactory DefaultRegionFactoryImpl { get { return this.m_RegionFactoryImpl; } }

        // Locator based caching
        DefaultFrontsidePolicy m_frontsidePolicy = new DefaultFrontsidePolicy();
        protected new DefaultFrontsidePolicy FrontsidePolicy { get { return this.m_frontsidePolicy; } }
        LocatorFactory m_locatorFactory = new LocatorFactory();
        protected LocatorFactory LocatorFactory { get { return this.m_locatorFactory; } }
        /// <summary>
        /// The registry behind GetEcoService and RegisterEcoService. The typed accessors near the
        /// end of the class resolve through it on every read, so a service registered later
        /// replaces what they return.
        /// </summary>
        EcoServiceProvider m_ecoServiceProvider = new EcoServiceProvider();
        public EcoServiceProvider EcoServiceProvider { get { return this.m_ecoServiceProvider; } }
        /// <summary>The provider the space's services are registered in.</summary>
        public EcoServiceProvider GetServiceProvider() { return this.m_ecoServiceProvider; }
        private Framework.DefaultImpl.ChangeHandlerImpl m_ChangeHandler;
        protected Framework.DefaultImpl.ChangeHandlerImpl ChangeHandler { get { return this.m_ChangeHandler; } }
        private OclServicesImpl m_oclServicesImpl;
        protected OclServicesImpl OclServicesImpl { get { return this.m_oclServicesImpl; } }

        ///////////////////////
        // Service providers //
        ///////////////////////
        private ExtentServiceImpl m_ExtentService;
        protected ExtentServiceImpl DefaultExtentService { get { return this.m_ExtentService; } }

        private PersistenceServiceImpl m_PersistenceService;
        protected PersistenceServiceImpl DefaultPersistenceService { get { return this.m_PersistenceService; } }

        private ExternalIdServiceBase m_ExternalIdService;
        protected ExternalIdServiceBase DefaultExternalIdService { get { return this.m_ExternalIdService; } }

        /// <summary>
        /// Services that need no type system are created in field initializers. Those that take one
        /// are created in the constructors.
        /// </summary>
        private StateServiceImpl m_StateService = new StateServiceImpl();
        protected StateServiceImpl DefaultStateService { get { return this.m_StateService; } }

        private VersionServiceImpl m_VersionService = new VersionServiceImpl();
        protected VersionServiceImpl DefaultVersionService { get { return this.m_VersionService; } }

        private DirtyListServiceImpl m_DirtyListService = new DirtyListServiceImpl();
        protected DirtyListServiceImpl DefaultDirtyListService { get { return this.m_DirtyListService; } }

        private VariableFactoryServiceImpl m_VariableFactoryService;
        protected VariableFactoryServiceImpl DefaultVariableFactoryService { get { return this.m_VariableFactoryService; } }

        private CacheContentServiceImpl m_CacheContentService;
        protected CacheContentServiceImpl DefaultCacheContentService { get { return this.m_CacheContentService; } }

        private AutoSubscriptionServiceImpl m_AutoSubscriptionService = new AutoSubscriptionServiceImpl();
        protected AutoSubscriptionServiceImpl DefaultAutoSubscriptionServiceImpl { get { return this.m_AutoSubscriptionService; } }

        private AsyncSupportServiceImpl m_AsyncSupportService = new AsyncSupportServiceImpl();
        protected AsyncSupportServiceImpl DefaultAsyncSupportServiceImpl { get { return this.m_AsyncSupportService; } }

        private BusinessDeleteServiceImpl m_BusinessDeleteService = new BusinessDeleteServiceImpl();
        protected BusinessDeleteServiceImpl DefaultBusinessDeleteServiceImpl { get { return this.m_BusinessDeleteService; } }
        /// <summary>
        /// Shared by every instance in the process and filled once by GetTypeSystemService.
        /// </summary>
        static ITypeSystemService typeSystemProvider;

        /// <summary>
        /// Serialize writes this version and header at the start of the stream, and Deserialize
        /// rejects any stream whose values differ. Changing either one makes previously written
        /// streams unreadable.
        /// </summary>
        private const int serializationVersion = 1;
        private const string serializationHeader = "Serialized EcoSpace";

        /// <summary>
        /// Gets the singleton ITypeSystemService instance for this class.
        /// </summary>
        public static ITypeSystemService GetTypeSystemService()
        {
            // Double-checked initialization: the unlocked test skips the lock once the service
            // exists, and the second test inside the lock stops two threads that both saw null
            // from each building one.
            if (typeSystemProvider == null)
            {
                lock (typeof(Eco.Handles.DefaultEcoSpace))
                {
                    if (typeSystemProvider == null)
                        typeSystemProvider = MakeTypeService(typeof(Eco.Handles.DefaultEcoSpace));
                }
            }
            return typeSystemProvider;
        }
        /// <summary>
        /// Returns an ITypeSystemService associated with this class.
        /// </summary>
        protected virtual ITypeSystemService GetTypeSystemProvider()
        {
            return GetTypeSystemService();
        }

        /// <summary>
        /// Returns an ITypeSystemService that supplies the Eco type system that is constructed from a given .NET representation.
        /// </summary>
        public static ITypeSystemService MakeTypeService(System.Type ecoSpaceType)
        {
            // Builds a new TypeSystemServiceImpl for the given type on every call. Only
            // GetTypeSystemService caches the result.
            return new TypeSystemServiceImpl(ecoSpaceType).TypeSystemService;
        }

        protected static ITypeSystemService MakeTypeService(object dummy, System.Type ecoSpaceType)
        {
            return DefaultEcoSpace.MakeTypeService(ecoSpaceType);
        }

        [Obsolete]
        public override object GetEcoService(System.Type serviceType)
        {
            // Non-generic lookup that forwards to the provider. It is kept only for older callers.
            return m_ecoServiceProvider.GetEcoService(serviceType);
        }

        public override T GetEcoService<T>()
        {
            return m_ecoServiceProvider.GetEcoService<T>();
        }

        public override T GetEcoService<T>(object key)
        {
            return m_ecoServiceProvider.GetEcoService<T>(key);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Persistent
        {
            // True whenever a PersistenceMapper component is assigned, whether or not the space is
            // active.
            get { return this.PersistenceMapper != null; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Active
        {
            get { return m_Active; }
            set
            {
                // Setting the current value again returns at once: no setup is repeated and no
                // change event is sent.
                if (value == Active)
                    return;
                if (value)
                {
                    // Checked before any state changes, so a model that is not runnable leaves the
                    // space inactive and untouched.
                    if ( ! this.TypeSystem.IsRunnable )
                        throw new InvalidOperationException(this.TypeSystem.NonRunnableReason);
                    // The cache learns whether it is persistent before Setup wires in the mapper
                    // and before any part activates.
                    this.m_CacheImpl.Persistent = Persistent;
                    // Setup must run before the activation calls, because it creates the
                    // optimistic-lock handler and region factory that the next branch activates.
                    Setup();
                    if (this.Persistent)
                    {
						// Same condition as in Setup, so the handlers activated here are the ones
						// Setup has just created.
						if (this.OptimisticLocking)
						{
							m_OptimisticLockHandlerImpl.Activate();
							m_RegionFactoryImpl.Activate();
						}
                    }
                    // Order matters: mandatory parts, then optional parts, then parts held by the
                    // provider, and only then the singleton check, which evaluates OCL and may
                    // save to the database and so needs active services.
                    m_MandatoryParts.Activate();
                    m_OptionalParts.Activate();
                    EcoServiceProvider.ActivateEcoSpaceParts();
                    EnsureSingletonInstances();
                }
                else
                {
					// deactivate
                    IDirtyListService list = this.GetEcoService<IDirtyListService>();
                    if ( ! AllowDeactivateDirty && list != null && list.HasDirtyObjects())
                        throw new InvalidOperationException(HandlesStringRes.sDeactivatingWithDirtyObjects);
                    m_MandatoryParts.Deactivate();
                    m_OptionalParts.Deactivate();
                    // Cached OCL expressions are dropped so that the next activation compiles them
                    // again.
                    m_oclServicesImpl.ClearCachedExpressions();
                    EcoServiceProvider.DeactivateEcoSpaceParts();
                    // The handlers lose their reference to the mapper before it goes back to
                    // PersistenceMapper, so neither keeps using an instance that has been
                    // returned.
                    if (m_IPersistenceMapper != null)
                    {
                        m_PersistenceHandlerImpl.PersistenceMapper = null;
                        m_ChangeHandler.PersistenceMapper = null;
                        this.PersistenceMapper.ReturnPersistenceMapper(m_IPersistenceMapper);
                        m_IPersistenceMapper = null;
                        // The handlers are deactivated and discarded here so that the next Setup
                        // creates new ones.
                        if (this.OptimisticLocking)
                        {
                            this.m_OptimisticLockHandlerImpl.Deactivate();
                            this.m_RegionFactoryImpl.Deactivate();
                            this.m_OptimisticLockHandlerImpl = null;
                            this.m_RegionFactoryImpl = null;
                        }
                    }
                    // The cached settings object belongs to this activation; clearing it makes
                    // GetTheSysNorviRenMiscSettingsObject look it up again next time.
                    this._SysNorviRenMiscSettingsSingletonAsIObject = null;    
                }
                // Reached only when every step above succeeded. If activation throws partway,
                // m_Active stays false and no event is sent.
                m_Active = value;
                m_ActiveChangedPublisher.Send(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Process-wide record of model checksums whose singletons have already been ensured. It is
        /// shared by all spaces and guarded by locking on the set itself.
        /// </summary>
        static System.Collections.Generic.HashSet<int> _globalListOfTypeSystemChecksumsThatHaveBeenSingletonEnsured = new HashSet<int>();

        /// <summary>
        /// For each concrete persistent class tagged IsSingleton, this evaluates
        /// "&lt;ClassName&gt;.oclSingleton" and then saves every dirty object. Unless
        /// EnsureSingletonInstancesOnEachEcoSpace is set, it runs once per model checksum per
        /// process: a second space with the same model returns at the Contains test. The checksum
        /// is recorded before the work starts, so a failed run is not retried.
        /// </summary>
        private void EnsureSingletonInstances()
        {
            if (this.TypeSystem == null)
                return;
            lock (_globalListOfTypeSystemChecksumsThatHaveBeenSingletonEnsured)
            {
                if (!this.EnsureSingletonInstancesOnEachEcoSpace)
                {
                    if (_globalListOfTypeSystemChecksumsThatHaveBeenSingletonEnsured.Contains(this.TypeSystem.CheckSum))
                        return;
                    _globalListOfTypeSystemChecksumsThatHaveBeenSingletonEnsured.Add(this.TypeSystem.CheckSum);
                }
                // Without a persistence service nothing is created or saved, but the checksum
                // above has already been recorded.
                if (this.Persistence != null)
                {
                    foreach (UmlRt.IClass elem in this.TypeSystem.AllClasses)
                    {
                        if (elem.IsAbstract == false && elem.Persistent && elem.TaggedValues.ValueForTagBoolean(EcoTaggedValues.IsSingleton.Tag, false))
                        {
                            // A failure for one class is traced and swallowed so that the
                            // remaining singleton classes are still processed.
                            try
                            {
                                this.Ocl.Evaluate(elem.Name + ".oclSingleton");
                            }
                            catch (Exception E)
                            {
                                System.Diagnostics.Trace.WriteLine("EnsureSingletonInstances " + elem.Name + " " + E.Message);
                            }
                        }
                    }
                    // Saves the whole dirty list, not only the singletons just created.
                    this.Persistence.UpdateDatabaseWithList(this.DirtyList.AllDirtyObjects());
                }
            }
        }

        /// <summary>
        /// Runs only for a persistent space. It borrows a mapper for the current type-system
        /// provider and gives it to the change and persistence handlers. With OptimisticLocking on,
        /// it also builds a new lock handler and region factory and links them to the cache, the
        /// persistence handler and the object representation provider. Both activation and
        /// Deserialize call it.
        /// </summary>
        void Setup()
        {
            if (Persistent)
            {
                m_IPersistenceMapper = PersistenceMapper.GetPersistenceMapper(this.GetTypeSystemProvider());
                this.m_ChangeHandler.PersistenceMapper = m_IPersistenceMapper;
                this.m_PersistenceHandlerImpl.PersistenceMapper = m_IPersistenceMapper;
                if (OptimisticLocking)
                {
                    this.m_OptimisticLockHandlerImpl = new OptimisticLockHandler(this.TypeSystem);
                    this.m_RegionFactoryImpl = new TBoldRegionFactory(this.TypeSystem);
                    this.m_OptimisticLockHandlerImpl.PersistenceHandler = m_PersistenceHandlerImpl;
                    this.m_OptimisticLockHandlerImpl.Cache = m_CacheImpl;
                    this.m_OptimisticLockHandlerImpl.RegionFactory = m_RegionFactoryImpl;
                    this.m_OptimisticLockHandlerImpl.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
                    this.m_RegionFactoryImpl.Cache = this.m_CacheImpl;
                    this.m_RegionFactoryImpl.ObjectRepresentationProvider = this.m_frontsidePolicy.ObjectRepresentationProvider;
                    this.m_PersistenceHandlerImpl.OptimisticLockHandler = m_OptimisticLockHandlerImpl;
                }
            }
        }

        bool m_Active;

        [LocalizableCategory(typeof(HandlesStringRes), "sCategoryBehaviour")]
        [LocalizableDescription(typeof(HandlesStringRes), "PropertyAllowDeactivateDirty")]
        [DefaultValue(false)]
        public bool AllowDeactivateDirty
        {
            get { return m_AllowDeactivateDirty; }
            set { m_AllowDeactivateDirty = value; }
        }

        /// <summary>
        /// Write-only shim: EagerSingle and LazySingle map to the matching FetchStrategy, and any
        /// other value is ignored.
        /// </summary>
        [Browsable(false)]
        [Obsolete("Use DefaultLinkFetchStrategy instead")]
        public LinkFetchStrategy LinkFetchStrategy
        {
            set
            {
                if (value == LinkFetchStrategy.EagerSingle)
                    DefaultLinkFetchStrategy = FetchStrategy.EagerSingle;
                else if (value == LinkFetchStrategy.LazySingle)
                    DefaultLinkFetchStrategy = FetchStrategy.LazySingle;
            }
        }
        
        [DefaultValue(FetchStrategy.EagerSingle)]
        [LocalizableCategory(typeof(HandlesStringRes), "sCategoryPersistence")]
        [LocalizableDescription(typeof(HandlesStringRes), "sPropertyDefaultLinkFetchStrategy")]
        public FetchStrategy DefaultLinkFetchStrategy
        {
            get
            { 
                return FrontsidePolicy.FetchStrategy;
            }
            set
            { 
                FrontsidePolicy.FetchStrategy = value;
            }
        }

        bool m_OptimisticLocking;

        /// <summary>
        /// Wires the parts created by the constructor. It expects CacheImpl, UndoImpl,
        /// PersistenceHandlerImpl, FetchedBlockHandler and the constructor-built services to exist
        /// already, and it creates the OCL services and the change handler itself. Calling it twice
        /// would register the services and add the parts a second time.
        /// </summary>
        public virtual void Initialize(IEcoTypeSystem typeSystem)
        {
            /////////////////////
            // Mandatory parts //
            /////////////////////
            m_oclServicesImpl = new Eco.Framework.DefaultImpl.OclServicesImpl(typeSystem, m_ecoServiceProvider);
            // Uses GetType(), the runtime type, so OCL operations declared on a subclass are
            // installed as well.
            Eco.Ocl.Support.EcoOclOperationAttribute.InstallCustomOperations(this.GetType(), m_oclServicesImpl.OclService, m_oclServicesImpl.ActionLanguageService, typeSystem, true);
            m_ChangeHandler = new Eco.Framework.DefaultImpl.ChangeHandlerImpl(typeSystem);
            m_CacheImpl.LocatorFactory = m_locatorFactory;
            m_UndoImpl.Cache = m_CacheImpl;
            m_UndoImpl.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
            m_PersistenceHandlerImpl.Cache = m_CacheImpl;
            m_PersistenceHandlerImpl.ChangeHandler = this.m_ChangeHandler;
            m_PersistenceHandlerImpl.FetchHandler = this.DefaultFetchHandlerImpl;
            // The undo implementation hears about every update the persistence handler reports, so
            // undo history can follow saved changes.
            m_PersistenceHandlerImpl.ObjectsUpdated += m_UndoImpl.ObjectsUpdated;
            m_PersistenceHandlerImpl.AsyncSupportService = m_AsyncSupportService;
            m_PersistenceHandlerImpl.FetchConsolidationService = m_frontsidePolicy;
            // The model checksum is handed on to the persistence handler under this name.
            m_PersistenceHandlerImpl.CurrentModelChecksumForPrecondition = typeSystem.CheckSum;
            m_PersistenceHandlerImpl.DirtyListService = m_DirtyListService;
            m_locatorFactory.LocatorOwner = m_frontsidePolicy.LocatorOwner;
            m_FetchHandlerImpl.ChangeHandler = this.m_ChangeHandler;
            m_FetchHandlerImpl.Cache = this.m_CacheImpl;
            m_frontsidePolicy.UndoService = this.m_UndoImpl.UndoService;
            // The frontside policy works on the undo implementation's UndoableCache, while most
            // services below are given m_CacheImpl directly.
            m_frontsidePolicy.Cache = this.m_UndoImpl.UndoableCache;
            m_frontsidePolicy.ServiceProvider = this.m_ecoServiceProvider;
            m_frontsidePolicy.PersistenceHandler = m_PersistenceHandlerImpl;
            m_frontsidePolicy.TypeSystem = typeSystem;
            m_frontsidePolicy.VariableFactory = m_VariableFactoryService;
            m_frontsidePolicy.AutoSubscriptionService = m_AutoSubscriptionService;
            m_frontsidePolicy.AsyncSupportService = m_AsyncSupportService;
            m_ChangeHandler.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
            m_ChangeHandler.Cache = m_CacheImpl;
            
            /////////////////////////
            // Service providers //
            ////////////////////////

            m_ExtentService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
            m_ExtentService.ObjectFactory = m_frontsidePolicy.ObjectFactoryService;
            // The services get the space itself as their provider, so their lookups go through the
            // GetEcoService overrides and reach m_ecoServiceProvider.
            m_ExtentService.ServiceProvider = this;
            m_ExtentService.Cache = m_CacheImpl;
            m_ExtentService.DirtyListService = m_DirtyListService;
            m_ExtentService.PersistenceHandler = m_PersistenceHandlerImpl;
            m_ExtentService.VersionService = m_VersionService;
            m_ExtentService.VariableFactory = m_VariableFactoryService;
            m_ExtentService.AutoSubscriptionService = m_AutoSubscriptionService;
            m_ExtentService.AsyncSupportService = m_AsyncSupportService;
            
            m_ExternalIdService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
            m_ExternalIdService.Cache = m_CacheImpl;
            m_ExternalIdService.PersistenceHandler = m_PersistenceHandlerImpl;
            m_ExternalIdService.AsyncSupportService = m_AsyncSupportService;
            m_ExternalIdService.ServiceProvider = this;
            
            m_StateService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
            m_StateService.Cache = m_CacheImpl;
            
            m_VersionService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
            m_VersionService.Cache = m_CacheImpl;
            m_VersionService.PersistenceHandler = m_PersistenceHandlerImpl;
            
            m_DirtyListService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
            m_DirtyListService.Cache = m_CacheImpl;
            m_DirtyListService.VariableFactoryService = this.m_VariableFactoryService;
            
            m_VariableFactoryService.ObjectFactoryService = m_frontsidePolicy.ObjectFactoryService;
            m_VariableFactoryService.AutoSubscriptionService = m_AutoSubscriptionService;
            m_VariableFactoryService.ServiceProvider = this;
            
            m_PersistenceService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
            m_PersistenceService.Cache = m_CacheImpl;
            m_PersistenceService.PersistenceHandler = m_PersistenceHandlerImpl;
            m_PersistenceService.StateService = m_StateService;
            m_PersistenceService.ChangeHandler = m_ChangeHandler;
            m_PersistenceService.VariableFactoryService = m_VariableFactoryService;
            m_PersistenceService.AutoSubscriptionService = m_AutoSubscriptionService;
            m_PersistenceService.ObjectFactoryService = m_frontsidePolicy.ObjectFactoryService;
            m_PersistenceService.ServiceProvider = this;
            m_PersistenceService.AsyncSupportService = m_AsyncSupportService;
            
            m_oclServicesImpl.ExtentService = this.DefaultExtentService;
            m_oclServicesImpl.ExternalIdService = this.DefaultExternalIdService;
            m_oclServicesImpl.PersistenceService = this.DefaultPersistenceService;
            m_oclServicesImpl.VersionService = m_VersionService;
            m_oclServicesImpl.AutoSubscriptionService = m_AutoSubscriptionService;
            m_oclServicesImpl.AsyncSupportService = m_AsyncSupportService;
            m_oclServicesImpl.UndoService = m_UndoImpl.UndoService;
            m_oclServicesImpl.VariableFactory = m_VariableFactoryService;
            m_oclServicesImpl.ObjectFactory = m_frontsidePolicy.ObjectFactoryService;
            m_oclServicesImpl.Cache = m_CacheImpl;
            m_oclServicesImpl.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
            
            m_CacheContentService.Cache = m_CacheImpl;
            m_CacheContentService.ObjectRepresentationProvider = m_frontsidePolicy.ObjectRepresentationProvider;
            // The persistence handler's FetchHandler was set to DefaultFetchHandlerImpl above, so
            // this line must stay after that assignment.
            m_CacheContentService.FetchHandler = this.m_PersistenceHandlerImpl.FetchHandler;
            m_AsyncSupportService.ServiceProvider = this;

            // The frontside policy is registered under several interfaces and the dirty-list
            // service under two, so callers of each interface reach the same instance.
            this.RegisterEcoService<IObjectFactoryService>(m_frontsidePolicy.ObjectFactoryService);
            this.RegisterEcoService<IInternalObjectContentFactory>(m_frontsidePolicy);
            this.RegisterEcoService<IObjectRepresentationProvider>(m_frontsidePolicy);
            this.RegisterEcoService<IFetchConsolidationService>(m_frontsidePolicy);
            this.RegisterEcoService<IExternalIdService>(this.DefaultExternalIdService);
            this.RegisterEcoService<IUndoService>(m_UndoImpl.UndoService);
            this.RegisterEcoService<IStateService>(this.DefaultStateService);
            this.RegisterEcoService<IPersistenceService>(this.DefaultPersistenceService);
            this.RegisterEcoService<IVersionService>(this.m_VersionService);
            this.RegisterEcoService<IDirtyListService>(this.DefaultDirtyListService);
            this.RegisterEcoService<IDirtyListForContextService>(this.DefaultDirtyListService);
            this.RegisterEcoService<IAutoSubscriptionService>(m_AutoSubscriptionService);
            this.RegisterEcoService<IAsyncSupportService>(m_AsyncSupportService);
            this.RegisterEcoService<IExtentService>(this.DefaultExtentService);
            this.RegisterEcoService<IVariableFactoryService>(this.DefaultVariableFactoryService);
            // Registers the provider returned by GetTypeSystemProvider, not this space, even
            // though the space implements ITypeSystemService too.
            this.RegisterEcoService<ITypeSystemService>(this.GetTypeSystemProvider());
            this.RegisterEcoService<IOclService>(this.m_oclServicesImpl.OclService);
            this.RegisterEcoService<IOclTypeService>(m_oclServicesImpl.OclService);
            this.RegisterEcoService<IActionLanguageService>(this.m_oclServicesImpl.ActionLanguageService);
            this.RegisterEcoService<IActionLanguageTypeService>(m_oclServicesImpl.ActionLanguageService);
            this.RegisterEcoService<IOclPsService>(this.m_oclServicesImpl.OclPsService);
            this.RegisterEcoService<IOclPsTypeService>(m_oclServicesImpl.OclPsService);
            this.RegisterEcoService<ICacheContentService>(this.DefaultCacheContentService);
            // The space answers IEcoSpaceService and INorviRenMiscSettings itself.
            this.RegisterEcoService<IEcoSpaceService>(this);
            this.RegisterEcoService<IBusinessDeleteService>(this.DefaultBusinessDeleteServiceImpl);
            this.RegisterEcoService<INorviRenMiscSettings>(this);
            // Active activates and deactivates this list as a unit, and CleanForFree removes and
            // cleans it.
            MandatoryParts.Add(this.m_ChangeHandler);
            MandatoryParts.Add(this.m_VariableFactoryService);
            MandatoryParts.Add(this.m_frontsidePolicy);
            MandatoryParts.Add(this.m_ExtentService);
            MandatoryParts.Add(this.m_StateService);
            MandatoryParts.Add(this.m_VersionService);
            MandatoryParts.Add(this.m_DirtyListService);
            MandatoryParts.Add(this.m_AutoSubscriptionService);
            MandatoryParts.Add(this.m_ExternalIdService);
            MandatoryParts.Add(this.m_CacheImpl);
            MandatoryParts.Add(this.m_UndoImpl);
            MandatoryParts.Add(this.m_ChangeHandler);
            MandatoryParts.Add(this.m_PersistenceHandlerImpl);
            MandatoryParts.Add(this.m_PersistenceService);
            MandatoryParts.Add(this.m_FetchHandlerImpl);
        }

        /// <summary>
        /// Called from the constructors before Initialize. An override runs before the subclass
        /// constructor body and should rely only on the type system passed in.
        /// </summary>
        protected virtual ExternalIdServiceBase CreateExternalIdService(IEcoTypeSystem typeSystem)
        {
            return new Eco.Services.Impl.ExternalIdServiceImpl(typeSystem);
        }

        /// <summary>
        /// A still-active space is forced to deactivate even if it has dirty objects. CleanForFree
        /// then runs in every case, including finalizer-style calls where disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Active)
            {
                AllowDeactivateDirty = true;
                Active = false;
            }
            CleanForFree();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases the parts and drops every service reference. Members that reach these fields no
        /// longer work afterwards, so this is the last step before the space is released.
        /// </summary>
        public virtual void CleanForFree()
        {
            // The null-conditional calls let a second call, for example an explicit call followed
            // by Dispose, get past these lines without throwing.
            m_oclServicesImpl?.CleanForFree();
            m_MandatoryParts?.RemoveAllAndCleanForFree();
            m_OptionalParts?.RemoveAllAndCleanForFree();
            EcoServiceProvider?.CleanForFreeEcoSpaceParts();
            m_CacheImpl = null;
            m_UndoImpl = null;
            m_PersistenceHandlerImpl = null;
            m_PersistenceMapper = null;
            m_FetchHandlerImpl = null;
            m_OptimisticLockHandlerImpl = null;
            m_RegionFactoryImpl = null;
            m_frontsidePolicy = null;
            m_locatorFactory = null;            
            m_ecoServiceProvider = null;
            m_ChangeHandler = null;
            m_oclServicesImpl = null;
            m_ExtentService = null;
            m_PersistenceService = null;
            m_ExternalIdService = null;
            m_StateService = null;
            m_VersionService = null;
            m_DirtyListService = null;
            m_VariableFactoryService = null;
            m_CacheContentService = null;            
            m_AutoSubscriptionService = null;
            m_AsyncSupportService = null;            
            m_BusinessDeleteService = null;
        }

        /// <summary>
        /// Passes the low-memory hint to the components that keep caches: OCL services, derived
        /// members, the Active publisher, auto-subscription and the cache.
        /// </summary>
        public void PruneResources(bool LowMemoryCondition)
        {
            m_oclServicesImpl?.PruneResources(LowMemoryCondition);
            (m_frontsidePolicy.DerivedMemberManager as DerivedMemberManager)?.PruneResources(LowMemoryCondition);
            m_ActiveChangedPublisher?.PruneResources(LowMemoryCondition);
            m_AutoSubscriptionService?.PruneResources(LowMemoryCondition);
            m_CacheImpl?.PruneResources(LowMemoryCondition);
        }
        
        /// <summary>
        /// Snapshot of the space's state for debugging. Each nested block is filled only when its
        /// setting is on and depth allows.
        /// </summary>
        public class DefaultEcoSpaceRuntimeInformation : EcoRuntimeInformation
        {
            public object ActiveEcoSpace { get; internal set; }
            public Int32 EcoSpaceObjects;
            public OclServicesImpl.OclServicesImplRuntimeInformation OclServicesImplRuntimeInformation;
            public LocatorDictionary.LocatorDictionaryRuntimeInformation LocatorDictionaryRuntimeInformation;
            public DerivedMemberManager.DerivedMemberManagerRuntimeInformation DerivedMemberManagerRuntimeInformation;
            public AutoSubscriptionServiceImpl.AutoSubscriptionServiceImplRunTimeInformation AutoSubscriptionServiceImplRunTimeInformation;
            /// <summary>
            /// Makes Dispose idempotent: the nested information is disposed once, and later calls
            /// do nothing.
            /// </summary>
            private bool disposedValue;

            protected override void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        OclServicesImplRuntimeInformation?.Dispose();
                        OclServicesImplRuntimeInformation = null;
                        LocatorDictionaryRuntimeInformation?.Dispose();
                        LocatorDictionaryRuntimeInformation = null;
                        DerivedMemberManagerRuntimeInformation?.Dispose();
                        DerivedMemberManagerRuntimeInformation = null;
                        AutoSubscriptionServiceImplRunTimeInformation?.Dispose();
                        AutoSubscriptionServiceImplRunTimeInformation = null;
                    }
                    ActiveEcoSpace = null;
                    disposedValue = true;
                }
            }
        }

        /// <summary>
        /// ActiveEcoSpace holds the Active flag as a boxed bool. EcoSpaceObjects counts the loaded
        /// instances of whichever class comes first in AllClasses, and any failure, such as an
        /// empty class list, records -1. Each nested call receives depth - 1, so depth 0 returns
        /// only the top-level fields and depth 1 adds one level.
        /// </summary>
        public EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, Int32 depth)
        {
            var result = new DefaultEcoSpaceRuntimeInformation();
            result.ActiveEcoSpace = this.Active;
            try
            {
                var c = this.TypeSystem.AllClasses[0];
                var s = this.GetEcoService<IExtentService>();
                result.EcoSpaceObjects = s.AllLoadedInstances(c).Count;
            }
            catch
            {
                result.EcoSpaceObjects = -1;
            }


            if (depth > 0)
            {
                // Opened with a null subscriber so that, as its text says, no subscriptions are
                // placed while the OCL, cache and derived-member details are read. The
                // auto-subscription details are collected after this block closes.
                using (AutoSubscriptionService.StartSubscribe(null, "Block subscriptions from being placed"))
                {
                    if (settings.GetBoolValue("ShowOclDetails"))
                        result.OclServicesImplRuntimeInformation = this.m_oclServicesImpl.GetRuntimeInformation(this, settings, depth - 1) as OclServicesImpl.OclServicesImplRuntimeInformation;
                    if (settings.GetBoolValue("CollectEcoSpaceDetails"))
                        result.LocatorDictionaryRuntimeInformation = this.m_CacheImpl.GetRuntimeInformation(this, settings, depth - 1) as LocatorDictionary.LocatorDictionaryRuntimeInformation;
                    if (settings.GetBoolValue("ShowEcoSpaceDerivedMembers"))
                        result.DerivedMemberManagerRuntimeInformation = (this.m_frontsidePolicy.DerivedMemberManager as DerivedMemberManager).GetRuntimeInformation(this, settings, depth - 1) as DerivedMemberManager.DerivedMemberManagerRuntimeInformation;
                }
                result.AutoSubscriptionServiceImplRunTimeInformation = this.m_AutoSubscriptionService.GetRuntimeInformation(this, settings, depth - 1) as AutoSubscriptionServiceImpl.AutoSubscriptionServiceImplRunTimeInformation;
            }
            return result;
        }

        /// <summary>
        /// Notified after activation, after deactivation and after Deserialize. SubscribeToActive
        /// adds listeners to it.
        /// </summary>
        Publisher m_ActiveChangedPublisher = new Publisher();

        /// <summary>
        /// Lets a subclass supply its type system directly instead of reading it through
        /// GetTypeSystemProvider. CacheImpl can take m_AsyncSupportService here because C# runs
        /// field initializers before the constructor body.
        /// </summary>
        protected DefaultEcoSpace(Eco.UmlRt.IEcoTypeSystem typeSystem)
        {
            m_CacheImpl = new Eco.Framework.Impl.CacheImpl(typeSystem, this.m_AsyncSupportService);
            m_UndoImpl = new Eco.Services.Impl.UndoImpl(typeSystem);
            m_PersistenceHandlerImpl = new Eco.Framework.DefaultImpl.PersistenceHandlerImpl(typeSystem);
            m_FetchHandlerImpl = new Framework.DefaultImpl.FetchedBlockHandler();
            this.m_ExtentService = new Eco.Services.Impl.ExtentServiceImpl(typeSystem);
            this.m_ExternalIdService = this.CreateExternalIdService(typeSystem);
            this.m_VariableFactoryService = new Eco.Services.Impl.VariableFactoryServiceImpl(typeSystem);
            this.m_PersistenceService = new Eco.Services.Impl.PersistenceServiceImpl(typeSystem);
            this.m_CacheContentService = new Eco.Services.Impl.CacheContentServiceImpl(typeSystem);
            this.Initialize(typeSystem);
        }

        /// <summary>
        /// Reads the type system through the virtual GetTypeSystemProvider, then builds the same
        /// parts as the protected constructor and wires them through Initialize.
        /// </summary>
        public DefaultEcoSpace()
        {
            Eco.UmlRt.IEcoTypeSystem typeSystem = GetTypeSystemProvider().TypeSystem;
            m_CacheImpl = new Eco.Framework.Impl.CacheImpl(typeSystem, this.m_AsyncSupportService);
            m_UndoImpl = new Eco.Services.Impl.UndoImpl(typeSystem);
            m_PersistenceHandlerImpl = new Eco.Framework.DefaultImpl.PersistenceHandlerImpl(typeSystem);
            m_FetchHandlerImpl = new Framework.DefaultImpl.FetchedBlockHandler();
            this.m_ExtentService = new Eco.Services.Impl.ExtentServiceImpl(typeSystem);
            this.m_ExternalIdService = this.CreateExternalIdService(typeSystem);
            this.m_VariableFactoryService = new Eco.Services.Impl.VariableFactoryServiceImpl(typeSystem);
            this.m_PersistenceService = new Eco.Services.Impl.PersistenceServiceImpl(typeSystem);
            this.m_CacheContentService = new Eco.Services.Impl.CacheContentServiceImpl(typeSystem);
            this.Initialize(typeSystem);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Eco.UmlRt.IEcoTypeSystem TypeSystem
        {
            get
            {
                // Resolved on every read, so the value follows any override of
                // GetTypeSystemProvider. It is null when no provider exists.
                ITypeSystemService tss = GetTypeSystemProvider();
                if (tss != null)
                {
                    return tss.TypeSystem;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>The space stands for its type system service: a subclass that takes its type system at run time reads it through this.</summary>
        Eco.UmlRt.IEcoTypeSystem ITypeSystemService.TypeSystem
        {
            get { return GetTypeSystemProvider()?.TypeSystem; }
        }

        IEcoServiceProvider ITypeSystemService.StaticEcoServices
        {
            get { return GetTypeSystemProvider()?.StaticEcoServices; }
        }

        /// <summary>
        /// Assigning a mapper makes the space persistent. That changes what Setup, Serialize and
        /// Deserialize do.
        /// </summary>
        private Eco.Persistence.PersistenceMapper m_PersistenceMapper;
        [LocalizableCategory(typeof(HandlesStringRes), "sCategoryPersistence")]
        [LocalizableDescription(typeof(HandlesStringRes), "sPropertyPersistenceMapper")]
        [DefaultValue(null)]
        public Eco.Persistence.PersistenceMapper PersistenceMapper
        {
            get { return this.m_PersistenceMapper; }
            set
            {
                // The mapper cannot change while the space is active, because the borrowed
                // m_IPersistenceMapper came from the current one and must be returned to it.
                if (this.Active)
                    throw new InvalidOperationException(HandlesStringRes.CantChangePMapperOnActiveSystem);
                this.m_PersistenceMapper = value;
                // Keeps the cache's Persistent flag in step immediately, including when the mapper
                // is set to null.
                this.m_CacheImpl.Persistent = this.Persistent;
            }
        }

        [LocalizableCategory(typeof(HandlesStringRes), "sCategoryPersistence")]
        [LocalizableDescription(typeof(HandlesStringRes), "sPropertyOptimisticLocking")]
        [DefaultValue(false)]
        public bool OptimisticLocking
        {
            // Read during activation, Setup, Deserialize and deactivation; the setter itself
            // applies nothing.
            get { return m_OptimisticLocking; }
            set { m_OptimisticLocking = value; }
        }
        
        [LocalizableCategory(typeof(HandlesStringRes), "sCategoryPersistence")]
        [LocalizableDescription(typeof(HandlesStringRes), "sPropertyUpdateWholeObjects")]
        [DefaultValue(false)]
        public bool UpdateWholeObjects
        {
            // Stored only on the persistence handler; the space keeps no copy of its own.
            get { return this.m_PersistenceHandlerImpl.UpdateWholeObjects; }
            set { this.m_PersistenceHandlerImpl.UpdateWholeObjects = value; }
        }

        public override void SubscribeToActive(Eco.Subscription.ISubscriber subscriber)
        {
            m_ActiveChangedPublisher.AddSubscription(subscriber);
        }

        [LocalizableCategory(typeof(HandlesStringRes), "sCategoryBehaviour")]
        [LocalizableDescription(typeof(HandlesStringRes), "PropertyEnforceStringLength")]
        [DefaultValue(false)]
        public bool EnforceStringLength
        {
            get { return FrontsidePolicy.EnforceStringLength; }
            set { FrontsidePolicy.EnforceStringLength = value; }
        }

        [Obsolete]
        public void RegisterEcoService(Type serviceType, object service)
        {
            this.EcoServiceProvider.RegisterEcoService(serviceType, service);
        }

        public override void RegisterEcoService<T>(T service)
        {
            this.EcoServiceProvider.RegisterEcoService<T>(service);
        }
        public override void RegisterEcoService<T>(object key, T service)
        {
            this.EcoServiceProvider.RegisterEcoService<T>(key, service);
        }

        /// <summary>
        /// Writes the header, version and checksum, then the cache, external ids, undo and
        /// change-handler state to the same stream. For a persistent space with no explicit object
        /// list and the RememberNothing mode, it serializes only the locators of dirty objects. The
        /// config is modified in place and ObjectsToSerialize is reset to null at the end,
        /// including a list the caller supplied.
        /// </summary>
        public override void Serialize(Stream target, EcoSpaceSerializationConfig config)
        {
            BinaryWriter w = new BinaryWriter(target);
            w.Write(serializationHeader);
            w.Write(serializationVersion);
            w.Write(this.TypeSystem.CheckSum);
            if (this.Persistent && config.ObjectsToSerialize == null && config.CacheMode == EcoSpaceSerializationConfig.CacheSerializationMode.RememberNothing)
                config.ObjectsToSerialize = m_frontsidePolicy.ObjectRepresentationProvider.IObjectListToLocatorList(this.DirtyList.AllDirtyObjects());
            // A lock precondition is added only when an object list exists and a lock handler was
            // created, meaning the space is persistent, uses OptimisticLocking and Setup has run.
            if (config.ObjectsToSerialize != null && this.m_OptimisticLockHandlerImpl != null)
                config.OptimisticLockingPrecondition = this.m_OptimisticLockHandlerImpl.CreatePrecondition(config.ObjectsToSerialize);
            m_CacheImpl.Serialize(target, config);
            m_ExternalIdService.Serialize(target, config);
            m_UndoImpl.Serialize(target, config);
            m_ChangeHandler.Serialize(target, config);
            config.ObjectsToSerialize = null;
        }

        /// <summary>
        /// The reader is not disposed, so the caller's stream stays open.
        /// </summary>
        public void Deserialize(Stream source)
        {
            var reader = new BinaryReader(source);
            this.Deserialize(source, reader);
        }

        /// <summary>
        /// Restores an inactive space from a stream. It checks the header, version and model
        /// checksum, calls Setup to borrow a mapper, then lets each part read its state in a fixed
        /// order. It sets m_Active directly instead of using the Active setter, so part activation
        /// and the singleton check do not run here, but subscribers are still notified.
        /// </summary>
        public override void Deserialize(Stream source, BinaryReader reader)
        {
            if (m_Active)
                throw new InvalidOperationException(HandlesStringRes.sDeserializingActive);
            if (source.Length == 0)
                throw new ArgumentException(HandlesStringRes.DeserializationStreamEmpty);
            // A stream already positioned at its end is rejected, for example Position 100 with
            // Length 100.
            if (!(source.Position < source.Length))
                throw new ArgumentException(HandlesStringRes.DeserializationEndOfStream);
            // Every header failure, including an end-of-stream error from a short stream and the
            // explicit mismatch checks, is rethrown as an InvalidOperationException with the
            // original as its inner exception.
            try
            {
                string header = reader.ReadString();
                if (header != serializationHeader)
                    throw new ArgumentException(HandlesStringRes.DeserializationNoEcoSpace);
                int version = reader.ReadInt32();
                if (version != serializationVersion)
                    throw new ArgumentException(HandlesStringRes.DeserializationIncompatibleVersions(version, serializationVersion));
                int checksum2 = reader.ReadInt32();
                // The stream must come from a model with the same checksum. Any difference is
                // reported with both values.
                if (checksum2 != this.TypeSystem.CheckSum)
                    throw new ArgumentException(HandlesStringRes.DeserializationIncompatibleModels(checksum2, this.TypeSystem.CheckSum));
            }
            catch (Exception E)
            {
                throw new InvalidOperationException(HandlesStringRes.DeserializationError(E.Message), E);
            }
            // Setup runs before the parts read their state, so the handlers already have their
            // mapper and any optimistic-lock objects exist before they are deserialized.
            this.Setup();
            m_frontsidePolicy.Deserialize(source);
            m_AutoSubscriptionService.Deserialize(source);
            m_CacheImpl.Deserialize(source);
            m_VariableFactoryService.Deserialize(source);
            m_ExtentService.Deserialize(source);
            m_StateService.Deserialize(source);
            m_VersionService.Deserialize(source);
            m_DirtyListService.Deserialize(source);
            m_ExternalIdService.Deserialize(source);
            m_UndoImpl.Deserialize(source);
            m_ChangeHandler.Deserialize(source);
            m_PersistenceHandlerImpl.Deserialize(source);
            m_PersistenceService.Deserialize(source);
            m_FetchHandlerImpl.Deserialize(source);
            // Whether these two reads happen depends on the current Persistent and
            // OptimisticLocking settings, not on anything in the stream.
            if (this.Persistent)
            {
                if (OptimisticLocking)
                {
                    m_OptimisticLockHandlerImpl.Deserialize(source);
                    m_RegionFactoryImpl.Deserialize(source);
                }
            }
            m_Active = true;
            m_ActiveChangedPublisher.Send(this, EventArgs.Empty);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IObjectFactoryService ObjectFactory { get { return this.GetEcoService<IObjectFactoryService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IExternalIdService ExternalIds { get { return this.GetEcoService<IExternalIdService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IUndoService Undo { get { return this.GetEcoService<IUndoService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IStateService States { get { return this.GetEcoService<IStateService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPersistenceService Persistence { get { return this.GetEcoService<IPersistenceService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IVersionService Versioning { get { return this.GetEcoService<IVersionService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDirtyListService DirtyList { get { return this.GetEcoService<IDirtyListService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IAutoSubscriptionService AutoSubscriptionService { get { return this.GetEcoService<IAutoSubscriptionService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IExtentService Extents { get { return this.GetEcoService<IExtentService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IVariableFactoryService VariableFactory { get { return this.GetEcoService<IVariableFactoryService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITypeSystemService TypeSystemService { get { return this.GetEcoService<ITypeSystemService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOclService Ocl { get { return this.GetEcoService<IOclService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IActionLanguageService ActionLanguage { get { return this.GetEcoService<IActionLanguageService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IOclPsService OclPs { get { return this.GetEcoService<IOclPsService>(); } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICacheContentService CacheContent { get { return this.GetEcoService<ICacheContentService>(); } }

        /// <summary>
        /// Backing fields for the global UI settings. EnsureGlobalSettingsInitiated fills them from
        /// the settings singleton, and until then they hold false, or null for the string.
        /// </summary>
        bool _GlobalSettingsInitiated;
        bool _GlobalReadOnlyMode;
        bool _GlobalToolbarMode;
        bool _GlobalHideActionOnDisable;
        bool _GlobalCenteredPopUp;
        bool _GlobalBlazorClient;
        string _GlobalBlazorClientComponentOverride;
        bool _GlobalNavigateOnDoubleClickWithoutMenu;
        bool _GlobalReadOnlyModeUseSaveAndLock;
        bool _GlobalModalOfferOpenStandalone;

        public bool GlobalBlazorClient
        {
            get
            {
                this.EnsureGlobalSettingsInitiated();
                return _GlobalBlazorClient;
            }
        }
        public bool GlobalReadOnlyMode
        {
            get
            {
                this.EnsureGlobalSettingsInitiated();
                return _GlobalReadOnlyMode;
            }
        }
        /// <summary>
        /// Never returns null: an unset or empty override comes back as "".
        /// </summary>
        public string GlobalBlazorClientComponentOverride
        {
            get
            {
                this.EnsureGlobalSettingsInitiated();
                if (string.IsNullOrEmpty(_GlobalBlazorClientComponentOverride))
                    return "";
                else
                    return _GlobalBlazorClientComponentOverride;
            }
        }
        public bool GlobalNavigateOnDoubleClickWithoutMenu
        {
            get
            {
                this.EnsureGlobalSettingsInitiated();
                return _GlobalNavigateOnDoubleClickWithoutMenu;
            }
        }
        public bool GlobalReadOnlyModeUseSaveAndLock
        {
            get
            {
                this.EnsureGlobalSettingsInitiated();
                return _GlobalReadOnlyModeUseSaveAndLock;
            }
        }
        public bool GlobalModalOfferOpenStandalone
        {
            get
            {
                this.EnsureGlobalSettingsInitiated();
                return _GlobalModalOfferOpenStandalone;
            }
        }
        /// <summary>
        /// Copies the named attributes of the settings singleton into the backing fields. The
        /// initiated flag is set only when the call runs in an async context; otherwise every
        /// property read repeats the copy, which reuses the cached object through
        /// GetTheSysNorviRenMiscSettingsObject.
        /// </summary>
        private void EnsureGlobalSettingsInitiated()
        {
            if (!_GlobalSettingsInitiated)
            {
                if (Eco.Services.EcoServiceHelper.GetAsyncSupportService(this).CurrentContextIsAsync)
                    _GlobalSettingsInitiated = true;
                // Still loaded in this call even when the flag was just set, so the first read in
                // an async context gets real values.
                var sysobj = this.GetTheSysNorviRenMiscSettingsObject();

                if (sysobj != null)
                {
                    // Each setting is matched by name on the object's class. A feature that is
                    // missing or is not an attribute leaves its field at its previous value.
                    var xxx_020_GlobalReadOnlyMode = sysobj.UmlClass.Features.GetItemByName("GlobalReadOnlyMode") as IAttribute;
                    if (xxx_020_GlobalReadOnlyMode != null)
                        _GlobalReadOnlyMode = sysobj.Properties[xxx_020_GlobalReadOnlyMode].GetValue<bool>();
                    var xxx_021_GlobalToolbarMode = sysobj.UmlClass.Features.GetItemByName("GlobalToolbarMode") as IAttribute;
                    if (xxx_021_GlobalToolbarMode != null)
                        _GlobalToolbarMode = sysobj.Properties[xxx_021_GlobalToolbarMode].GetValue<bool>();
                    var xxx_022_GlobalHideActionOnDisable = sysobj.UmlClass.Features.GetItemByName("GlobalHideActionOnDisable") as IAttribute;
                    if (xxx_022_GlobalHideActionOnDisable != null)
                        _GlobalHideActionOnDisable = sysobj.Properties[xxx_022_GlobalHideActionOnDisable].GetValue<bool>();
                    var xxx_023_GlobalCenteredPopUp = sysobj.UmlClass.Features.GetItemByName("GlobalCenteredPopUp") as IAttribute;
                    if (xxx_023_GlobalCenteredPopUp != null)
                        _GlobalCenteredPopUp = sysobj.Properties[xxx_023_GlobalCenteredPopUp].GetValue<bool>();
                    var xxx_024_GlobalBlazorClient = sysobj.UmlClass.Features.GetItemByName("GlobalBlazorClient") as IAttribute;
                    if (xxx_024_GlobalBlazorClient != null)
                        _GlobalBlazorClient = sysobj.Properties[xxx_024_GlobalBlazorClient].GetValue<bool>();
                    var xxx_025_GlobalBlazorClientComponentOverride = sysobj.UmlClass.Features.GetItemByName("GlobalBlazorClientComponentOverride") as IAttribute;
                    if (xxx_025_GlobalBlazorClientComponentOverride != null)
                        _GlobalBlazorClientComponentOverride = sysobj.Properties[xxx_025_GlobalBlazorClientComponentOverride].GetValue<string>();
                    var xxx_026_GlobalNavigateOnDoubleClickWithoutMenu = sysobj.UmlClass.Features.GetItemByName("GlobalNavigateOnDoubleClickWithoutMenu") as IAttribute;
                    if (xxx_026_GlobalNavigateOnDoubleClickWithoutMenu != null)
                        _GlobalNavigateOnDoubleClickWithoutMenu = sysobj.Properties[xxx_026_GlobalNavigateOnDoubleClickWithoutMenu].GetValue<bool>();
                    var xxx_027_GlobalReadOnlyModeUseSaveAndLock = sysobj.UmlClass.Features.GetItemByName("GlobalReadOnlyModeUseSaveAndLock") as IAttribute;
                    if (xxx_027_GlobalReadOnlyModeUseSaveAndLock != null)
                        _GlobalReadOnlyModeUseSaveAndLock = sysobj.Properties[xxx_027_GlobalReadOnlyModeUseSaveAndLock].GetValue<bool>();
                    var xxx_028_GlobalModalOfferOpenStandalone = sysobj.UmlClass.Features.GetItemByName("GlobalModalOfferOpenStandalone") as IAttribute;
                    if (xxx_028_GlobalModalOfferOpenStandalone != null)
                        _GlobalModalOfferOpenStandalone = sysobj.Properties[xxx_028_GlobalModalOfferOpenStandalone].GetValue<bool>();
                }
            }
        }

        public bool GlobalToolbarMode
        {
            get
            {
                this.EnsureGlobalSettingsInitiated();
                return _GlobalToolbarMode;
            }
        }

        public bool GlobalHideActionOnDisable
        {
            get
            {
                this.EnsureGlobalSettingsInitiated();
                return _GlobalHideActionOnDisable;
            }
        }

        public bool GlobalCenteredPopUp
        {
            get
            {
                this.EnsureGlobalSettingsInitiated();
                return _GlobalCenteredPopUp;
            }
        }

        /// <summary>
        /// False by default, which makes EnsureSingletonInstances run once per model checksum per
        /// process. True makes it run on every activation.
        /// </summary>
        public bool EnsureSingletonInstancesOnEachEcoSpace
        {
            set;
            get;
        }

        /// <summary>
        /// Filled by GetTheSysNorviRenMiscSettingsObject and cleared when the space deactivates.
        /// </summary>
        private ObjectRepresentation.IObject _SysNorviRenMiscSettingsSingletonAsIObject;

        /// <summary>
        /// Returns the cached object while it exists and is not deleted. Otherwise it finds the
        /// class by name and loads all its instances, waiting on the async support service until
        /// the task finishes, then caches and returns the first. If the class is absent or has no
        /// instances it returns null without caching, so the next call searches again.
        /// </summary>
        public IObject GetTheSysNorviRenMiscSettingsObject()
        {
            if (this._SysNorviRenMiscSettingsSingletonAsIObject != null && this._SysNorviRenMiscSettingsSingletonAsIObject.Deleted == false)
                return this._SysNorviRenMiscSettingsSingletonAsIObject;
            var ol = this.TypeSystem?.AllClasses?.GetItemByName("SysNorviRenMiscSettingsSingleton");
            if (ol != null)
            {
                IObjectList l = null;
                Eco.Services.EcoServiceHelper.GetAsyncSupportService(this).PerformTaskAsyncWaitUntilFinished(() =>
                {
                    l = Eco.Services.EcoServiceHelper.GetExtentService(this).AllInstances(ol);
                    l.EnsureObjects();
                });
                if (l != null && l.Count > 0)
                {
                    this._SysNorviRenMiscSettingsSingletonAsIObject = l[0];
                    return l[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces each listed object's id with a new Guid-based DefaultId of the same class,
        /// unless the id is already a DefaultId. The replacements are collected in one translation
        /// list and applied together to the innermost cache. An empty list applies an empty
        /// translation list.
        /// </summary>
        public void PreAllocateGuidID(System.Collections.Generic.IEnumerable<ObjectRepresentation.IEcoObject> list)
        {
            var Ial = new DataRepresentation.IdTranslationList();
            var cache = this.FrontsidePolicy.Cache;
            // Follows NextCache past every ChainedCacheBase to the innermost cache, which is the
            // one the translations are applied to.
            while (cache is ChainedCacheBase)
                cache = (cache as ChainedCacheBase).NextCache;
            foreach (var obj in list)
            {
                var l = this.FrontsidePolicy.ObjectRepresentationProvider.LocatorForIObject(obj.AsIObject());
                // Ids are read through the frontside policy's outer cache, while the translations
                // go to the innermost cache found above.
                var oid = this.FrontsidePolicy.Cache.GetIdByLocator(l);
                var t = oid as DataRepresentation.DefaultId;
                if (t == null)
                {
                    t = new DataRepresentation.DefaultId(Guid.NewGuid(), oid.ClassId);
                    Ial.AddTranslation(oid, t);
                }
            }
            cache.ApplyTranslationList(Ial);
        }

        public void PreAllocateGuidID(ObjectRepresentation.IEcoObject obj)
        {
            this.PreAllocateGuidID(new ObjectRepresentation.IEcoObject[] { obj });
        }
        /// <summary>
        /// Result and done flag for the SysAsyncTicket check. After the first complete check, a
        /// missing class is cached as null as well.
        /// </summary>
        UmlRt.IClass _GetTheSysAsyncTicketClassIfItExistsResult;
        bool _GetTheSysAsyncTicketClassIfItExistsDone;
        public UmlRt.IClass GetTheSysAsyncTicketClassIfItExists()
        {
            // Runs the check with a log that is thrown away.
            return this.GetTheSysAsyncTicketClassIfItExists(new System.Text.StringBuilder());
        }
        /// <summary>
        /// Accepts a class named SysAsyncTicket only if it has the RootObject association end,
        /// string RootId, ViewModel and Error, DateTime ExecuteEarliest, DeleteTime and Done, and
        /// int KeepReceiptMinutes. StripNullable lets nullable forms such as int? pass. The answer
        /// is cached after the first check, so the log is written only then. A null TypeSystem
        /// returns null without caching.
        /// </summary>
        public UmlRt.IClass GetTheSysAsyncTicketClassIfItExists(StringBuilder log)
        {
            if (this.TypeSystem == null)
                return null;
            if (_GetTheSysAsyncTicketClassIfItExistsDone)
                return _GetTheSysAsyncTicketClassIfItExistsResult;
            var c = this.TypeSystem.AllClasses.GetItemByName("SysAsyncTicket");
            if (c == null)
                 log.AppendLine("SysAsyncTicket Class not detected");
            if (c != null)
            {
                log.Append("SysAsyncTicket Class detected - checking members: ");
                var m_RootObject = c.Features.GetItemByName("RootObject") as Eco.UmlRt.IAssociationEnd;
                var m_RootId = c.Features.GetItemByName("RootId") as Eco.UmlRt.IAttribute;
                var m_ViewModel = c.Features.GetItemByName("ViewModel") as Eco.UmlRt.IAttribute;
                var m_ExecuteEarliest = c.Features.GetItemByName("ExecuteEarliest") as Eco.UmlRt.IAttribute;
                var m_DeleteTime = c.Features.GetItemByName("DeleteTime") as Eco.UmlRt.IAttribute;
                var m_Error = c.Features.GetItemByName("Error") as Eco.UmlRt.IAttribute;
                var m_Done = c.Features.GetItemByName("Done") as Eco.UmlRt.IAttribute;
                var m_KeepReceiptMinutes = c.Features.GetItemByName("KeepReceiptMinutes") as Eco.UmlRt.IAttribute;
                if (m_RootId != null && m_ViewModel != null && m_RootObject != null && m_ExecuteEarliest != null && m_Error != null && m_Done != null && m_KeepReceiptMinutes != null && m_DeleteTime != null)
                {
                    if (TypeSupport.StripNullable(m_RootId.Type_.ObjectType) == typeof(string) && TypeSupport.StripNullable(m_ViewModel.Type_.ObjectType) == typeof(string) && TypeSupport.StripNullable(m_Error.Type_.ObjectType) == typeof(string))
                    {
                        if (TypeSupport.StripNullable(m_ExecuteEarliest.Type_.ObjectType) == typeof(DateTime) && TypeSupport.StripNullable(m_DeleteTime.Type_.ObjectType) == typeof(DateTime) && TypeSupport.StripNullable(m_Done.Type_.ObjectType) == typeof(DateTime))
                        {
                            if (TypeSupport.StripNullable(m_KeepReceiptMinutes.Type_.ObjectType) == typeof(int))
                            {
                                this._GetTheSysAsyncTicketClassIfItExistsResult = c;
                                log.AppendLine("SysAsyncTicket detection Member success - all ok");
                            }
                            else
                                log.AppendLine("SysAsyncTicket detection was ok on Members but Failed member types, check documentation");
                        }
                        else
                            log.AppendLine("SysAsyncTicket detection was ok on Members but Failed member types, check documentation");
                    }
                    else
                        log.AppendLine("SysAsyncTicket detection was ok on Members but Failed member types, check docs");

                }
                else
                    log.AppendLine("SysAsyncTicket detection Failed on required members, check docs");
            }
            _GetTheSysAsyncTicketClassIfItExistsDone = true;
            return this._GetTheSysAsyncTicketClassIfItExistsResult;
        }
        bool _ModelPatternCheck_SysDocBatchDone;
        bool _ModelPatternCheck_SysDocBatchResult;
        /// <summary>
        /// Follows SysSingleton.CurrentSysDocBatch to the batch class and its SysDocs end to the
        /// element class. It then requires the batch to have both view features and the element
        /// class to have InfoOnFailed, DocData, DocName, DocDirectory and IsReport. A missing step,
        /// or an end that is not an AssociationEndNormal, leaves the result false. The answer is
        /// cached after the first call.
        /// </summary>
        public bool ModelPatternCheck_SysDocBatch()
        {
            if (_ModelPatternCheck_SysDocBatchDone)
                return _ModelPatternCheck_SysDocBatchResult;
            var SysSingleton = this.TypeSystem.GetClassifierByName("SysSingleton") as UmlRt.IClass;
            var opposite = SysSingleton?.AllStructuralFeatures.GetItemByName("CurrentSysDocBatch") as Eco.UmlRt.Impl.AssociationEndNormal;
            var SysDocBatch = opposite?.OppositeEnd.Owner as UmlRt.IClass;
            var opposite2 = SysDocBatch?.Features.GetItemByName("SysDocs") as Eco.UmlRt.Impl.AssociationEndNormal;
            if (opposite2 != null)
            {
                var viewmodels = SysDocBatch.AllStructuralFeatures.GetItemByName("SysDocBatchViewRequested") != null && SysDocBatch.AllStructuralFeatures.GetItemByName("SysDocBatchViewShowing") != null;
                var SysDocBatchElements = opposite2.OppositeEnd.Owner as UmlRt.IClass;
                if (viewmodels && SysDocBatchElements != null)
                {
                    var hasInfoOnFailed = SysDocBatchElements.AllStructuralFeatures.GetItemByName("InfoOnFailed") != null;
                    var hasDocData = SysDocBatchElements.AllStructuralFeatures.GetItemByName("DocData") != null;
                    var hasDocName = SysDocBatchElements.AllStructuralFeatures.GetItemByName("DocName") != null;
                    var hasDocDirectory = SysDocBatchElements.AllStructuralFeatures.GetItemByName("DocDirectory") != null;
                    var hasIsReport = SysDocBatchElements.AllStructuralFeatures.GetItemByName("IsReport") != null;
                    this._ModelPatternCheck_SysDocBatchResult = hasInfoOnFailed && hasDocData && hasDocName && hasDocDirectory && hasIsReport;
                }
            }
            this._ModelPatternCheck_SysDocBatchDone = true;
            return this._ModelPatternCheck_SysDocBatchResult;
        }

        bool _ModelPatternCheck_SysViewStateCookie_Done;
        bool _ModelPatternCheck_SysViewStateCookie_Result;
        /// <summary>
        /// True only if a class named SysViewStateCookie has Cookie, OptionalTag, RootId and View
        /// features; their types are not checked. The answer is cached after the first call.
        /// </summary>
        public bool ModelPatternCheck_SysViewStateCookie()
        {
            if (_ModelPatternCheck_SysViewStateCookie_Done)
                return _ModelPatternCheck_SysViewStateCookie_Result;
            var SysViewStateCookie = this.TypeSystem.GetClassifierByName("SysViewStateCookie") as UmlRt.IClass;
            if (SysViewStateCookie != null)
            {
                var propertynames = SysViewStateCookie.AllStructuralFeatures.GetItemByName("Cookie") != null && SysViewStateCookie.AllStructuralFeatures.GetItemByName("OptionalTag") != null && SysViewStateCookie.AllStructuralFeatures.GetItemByName("RootId") != null && SysViewStateCookie.AllStructuralFeatures.GetItemByName("View") != null;
                this._ModelPatternCheck_SysViewStateCookie_Result = propertynames;
            }
            this._ModelPatternCheck_SysViewStateCookie_Done = true;
            return this._ModelPatternCheck_SysViewStateCookie_Result;
        }
    }
}
