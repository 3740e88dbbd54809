/*
 * Builds one OclSupport from the type system and gives it the service provider. It then creates
 * the OCL, action-language and OCL-PS services over that same support instance, so all three reach
 * other services the same way. The settable service properties are only stored here and cleared in
 * CleanForFree. Pruning, freeing and runtime-information requests are forwarded to whichever of
 * the three services implement IExecutionAndDebug; the others are skipped. CleanForFree frees the
 * services first, then detaches the support from its provider, then drops every reference.
 */
using System;
using Eco.Cache;
using Eco.Internal.CoreGate;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Framework.DefaultImpl
{
    /// <summary>
    /// Holds the OCL, action language and OCL-PS services of an EcoSpace and the OclSupport they
    /// share; the support reaches the other services of the space through its service provider.
    /// The service properties the space sets are kept for the evaluators.
    /// </summary>
    public class OclServicesImpl : IDefaultOclService, IExecutionAndDebug
    {
        /// <summary>
        /// Shared by all three services; CleanForFree detaches its ServiceProvider before releasing
        /// it.
        /// </summary>
        private OclSupport m_Support;
        private IOclService m_OclService;
        private IActionLanguageService m_ActionLanguageService;
        private IOclPsService m_OclPsService;

        public OclServicesImpl(IEcoTypeSystem typeSystem, IEcoServiceProvider serviceProvider)
        {
            // Both arguments are required; either being null throws ArgumentNullException before
            // anything is built.
            if (typeSystem == null)
                throw new ArgumentNullException("typeSystem");
            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");
            // The provider is set on the support before the services are created, and each service
            // constructor receives this same instance.
            m_Support = new OclSupport(typeSystem);
            m_Support.ServiceProvider = serviceProvider;
            m_OclService = new OclServiceImpl(m_Support);
            m_ActionLanguageService = new ActionServiceImpl(m_Support);
            m_OclPsService = new OclPsServiceImpl(m_Support);
        }

        /// <summary>
        /// Read-only; it returns null after CleanForFree.
        /// </summary>
        public IOclService OclService
        {
            get { return m_OclService; }
        }

        public IActionLanguageService ActionLanguageService
        {
            get { return m_ActionLanguageService; }
        }

        public IOclPsService OclPsService
        {
            get { return m_OclPsService; }
        }

        /// <summary>
        /// These properties are plain storage: this class never reads them, and CleanForFree sets
        /// each to null.
        /// </summary>
        public IExternalIdService ExternalIdService { get; set; }
        public IExtentService ExtentService { get; set; }
        public IVersionService VersionService { get; set; }
        public IAutoSubscriptionService AutoSubscriptionService { get; set; }
        public IAsyncSupportService AsyncSupportService { get; set; }
        public IUndoService UndoService { get; set; }
        public IPersistenceService PersistenceService { get; set; }
        public IVariableFactoryService VariableFactory { get; set; }
        public IObjectFactoryService ObjectFactory { get; set; }
        public ICache Cache { get; set; }
        public IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

        /// <summary>
        /// Drops the parsed expressions the services keep (a service that keeps none has nothing
        /// to drop).
        /// </summary>
        public void ClearCachedExpressions()
        {
            // This is PruneResources with true for every service, the same as a low-memory prune.
            PruneService(m_OclService, true);
            PruneService(m_ActionLanguageService, true);
            PruneService(m_OclPsService, true);
        }

        /// <summary>
        /// The flag is passed on as LowMemoryCondition. A service that does not implement
        /// IExecutionAndDebug is left alone.
        /// </summary>
        private static void PruneService(object service, bool all)
        {
            IExecutionAndDebug prunable = service as IExecutionAndDebug;
            if (prunable != null)
                prunable.PruneResources(all);
        }

        public void PruneResources(bool LowMemoryCondition)
        {
            // Forwards the flag unchanged to each service, in the same order as
            // ClearCachedExpressions.
            PruneService(m_OclService, LowMemoryCondition);
            PruneService(m_ActionLanguageService, LowMemoryCondition);
            PruneService(m_OclPsService, LowMemoryCondition);
        }

        public void CleanForFree()
        {
            // Each service frees itself before its reference is dropped.
            CleanService(m_OclService);
            CleanService(m_ActionLanguageService);
            CleanService(m_OclPsService);
            m_OclService = null;
            m_ActionLanguageService = null;
            m_OclPsService = null;
            // A second call is harmless, because m_Support is null by then and CleanService skips
            // null services.
            if (m_Support != null)
                m_Support.ServiceProvider = null;
            m_Support = null;
            ExternalIdService = null;
            ExtentService = null;
            VersionService = null;
            AutoSubscriptionService = null;
            AsyncSupportService = null;
            UndoService = null;
            PersistenceService = null;
            VariableFactory = null;
            ObjectFactory = null;
            Cache = null;
            ObjectRepresentationProvider = null;
        }

        private static void CleanService(object service)
        {
            // A service without IExecutionAndDebug is simply released when the reference is
            // cleared below.
            IExecutionAndDebug freeable = service as IExecutionAndDebug;
            if (freeable != null)
                freeable.CleanForFree();
        }

        /// <summary>
        /// The runtime information of the services that give any.
        /// </summary>
        public class OclServicesImplRuntimeInformation : EcoRuntimeInformation
        {
            /// <summary>
            /// Each field stays null when depth was 0 or when that service gives no runtime
            /// information.
            /// </summary>
            public EcoRuntimeInformation OclServiceRuntimeInformation;
            public EcoRuntimeInformation ActionLanguageServiceRuntimeInformation;
            public EcoRuntimeInformation OclPsServiceRuntimeInformation;

            protected override void Dispose(bool disposing)
            {
                // Child information is disposed only on an explicit Dispose. The references are
                // cleared in both cases before the base class runs.
                if (disposing)
                {
                    OclServiceRuntimeInformation?.Dispose();
                    ActionLanguageServiceRuntimeInformation?.Dispose();
                    OclPsServiceRuntimeInformation?.Dispose();
                }
                OclServiceRuntimeInformation = null;
                ActionLanguageServiceRuntimeInformation = null;
                OclPsServiceRuntimeInformation = null;
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Depth bounds the recursion: each service gets depth minus 1, so the default 10 passes 9.
        /// At 0 or below, the result holds three nulls. This instance, not owner, is passed to the
        /// services as their owner.
        /// </summary>
        public EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth = 10)
        {
            OclServicesImplRuntimeInformation result = new OclServicesImplRuntimeInformation();
            if (depth > 0)
            {
                result.OclServiceRuntimeInformation = ServiceInformation(m_OclService, settings, depth - 1);
                result.ActionLanguageServiceRuntimeInformation = ServiceInformation(m_ActionLanguageService, settings, depth - 1);
                result.OclPsServiceRuntimeInformation = ServiceInformation(m_OclPsService, settings, depth - 1);
            }
            return result;
        }

        private EcoRuntimeInformation ServiceInformation(object service, DebugSettingsStack settings, int depth)
        {
            IExecutionAndDebug debuggable = service as IExecutionAndDebug;
            // Returns null for a service without IExecutionAndDebug, which leaves that field of
            // the result null.
            return debuggable == null ? null : debuggable.GetRuntimeInformation(this, settings, depth);
        }
    }
}
