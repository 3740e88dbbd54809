/*
 * Persistence handler with Activate/Deactivate and an UpdateWholeObjects flag. It also has
 * settable change handler, cache, fetch handler, optimistic lock handler and persistence mapper
 * references.
 */
using Eco.UmlRt;
using Eco.Persistence;
using Eco.Cache;
using Eco.Framework;

namespace Eco.Internal.CoreGate
{
  public interface IDefaultPersistenceHandlerImpl : IPersistenceHandler
  {
    void Activate();
    void Deactivate();

    bool UpdateWholeObjects { get; set; }

    IChangeHandler ChangeHandler { get; set; }
    ICache Cache { get; set; }
    IFetchHandler FetchHandler { get; set; }
    IOptimisticLockHandler OptimisticLockHandler { get; set; }
    IPersistenceMapper PersistenceMapper { get; set; }
  }
}
