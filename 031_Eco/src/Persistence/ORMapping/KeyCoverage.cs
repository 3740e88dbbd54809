/*
 * Has three coverage states, and NotCovered is zero, so it is the default value.
 */
namespace Eco.Persistence.ORMapping {
    public enum KeyCoverage { NotCovered=0, CoveredByDbAssigned, CoveredByFrozen }
}
