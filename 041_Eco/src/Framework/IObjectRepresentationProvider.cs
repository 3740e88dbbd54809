using System.Collections.Generic;
using Eco.Cache;
using Eco.ObjectRepresentation;

namespace Eco.Framework
{
    /// <summary>
    /// Translates between the objects the program works with and the locators of the cache.
    /// </summary>
    public interface IObjectRepresentationProvider
    {
        /// <summary>
        /// The object for a locator, created on first request; null for a null locator.
        /// </summary>
        IObjectInstance IObjectForLocator(Locator locator);

        /// <summary>
        /// The locator of an object; null for a null object.
        /// </summary>
        Locator LocatorForIObject(IObject obj);

        /// <summary>
        /// The locators of the objects of a list, in the order of the list.
        /// </summary>
        ICollection<Locator> IObjectListToLocatorList(IObjectList list);
    }
}
