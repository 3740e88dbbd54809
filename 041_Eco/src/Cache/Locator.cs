using Eco.DataRepresentation;

namespace Eco.Cache
{
    /// <summary>
    /// Identity of one object inside a cache. Caches, the object representation and the
    /// persistence handler pass locators between them instead of objects; a locator is only
    /// meaningful to the cache that handed it out, and two locators are the same object exactly
    /// when they are the same instance.
    /// </summary>
    public abstract class Locator
    {
        /// <summary>
        /// Id of the object; it changes when a new object is saved and gets its stored id.
        /// </summary>
        public abstract ObjectId Id { get; }
    }
}
