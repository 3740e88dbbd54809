/*
 * Builds an optimistic-locking precondition from a sequence of locators.
 */
using System.Collections.Generic;
using Eco.Cache;

namespace Eco.Persistence {
    public interface IOptimisticLockHandler {
        OptimisticLockingPrecondition CreatePrecondition(IEnumerable<Locator> locators);
    }
}
