/*
 * Groups what a front-side policy uses. Cache, undo, persistence, auto-subscription, type system
 * and variable factory can be set. The object representation provider, object factory and locator
 * owner are read-only. It also holds string-length enforcement and fetch strategy settings, plus
 * Activate/DeActivate.
 */
using Eco.Cache;
using Eco.Framework;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Internal.CoreGate
{
  public interface IDefaultFrontsidePolicy
  {
    ICache Cache { get; set; }
    IUndoService UndoService { get; set; }
    IPersistenceHandler PersistenceHandler { get; set; }
    IEcoServiceProvider ServiceProvider { get; set; }
    IAutoSubscriptionService AutoSubscriptionService { get; set; }
    IEcoTypeSystem TypeSystem { get; set; }
    IVariableFactoryService VariableFactory { get; set; }

    IObjectRepresentationProvider ObjectRepresentationProvider { get; }
    IObjectFactoryService ObjectFactoryService { get; }
    object LocatorOwner { get; }

    bool EnforceStringLength { get; set; }
    Eco.Framework.FetchStrategy FetchStrategy { get; set; }

    void Activate();
    void DeActivate();
  }
}
