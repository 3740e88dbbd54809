/*
 * Lists the services an OCL service implementation is wired to, all settable: external ids,
 * extents, versions, auto-subscription, undo, persistence, variable and object factories, cache
 * and object representation provider. The resulting IOclService is read-only.
 */
using Eco.Cache;
using Eco.Framework;
using Eco.FrameworkImpl.LockRegions;
using Eco.Services;

namespace Eco.Internal.CoreGate
{
  public interface IDefaultOclService
  {
    IExternalIdService ExternalIdService { get; set; }
    IExtentService ExtentService { get; set; }
    IVersionService VersionService { get; set; }

    IAutoSubscriptionService AutoSubscriptionService { get; set; }
    IUndoService UndoService { get; set; }
    IPersistenceService PersistenceService { get; set; }
    IVariableFactoryService VariableFactory { get; set; }
    IObjectFactoryService ObjectFactory { get; set; }

    ICache Cache { get; set; }
    IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

    IOclService OclService { get; }
  }
}
