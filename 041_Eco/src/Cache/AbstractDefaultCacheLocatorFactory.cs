using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Cache
{
    /// <summary>
    /// Base of the factories that make the locators of the default cache. An EcoSpace gives its
    /// cache one such factory, so that the locators it hands out can carry what the EcoSpace
    /// needs of them.
    /// </summary>
    public abstract class AbstractDefaultCacheLocatorFactory
    {
        /// <summary>
        /// Makes the locator for a new cache entry of an object with the id and class.
        /// </summary>
        public abstract Locator CreateLocator(ObjectId id, IClass umlClass);
    }
}
