/*
 * Optimistic lock handler with Activate/Deactivate and a settable persistence handler, cache and
 * region factory.
 */
using Eco.Cache;
using Eco.FrameworkImpl.LockRegions;
using Eco.Persistence;

namespace Eco.Internal.CoreGate
{
  public interface IDefaultOptimisticLockHandler : IOptimisticLockHandler
  {
    void Activate();
    void Deactivate();

    Eco.Framework.IPersistenceHandler PersistenceHandler { get; set; }
    ICache Cache { get; set; }
    IRegionFactory RegionFactory { get; set; }
  }
}
