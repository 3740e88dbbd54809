using System.Collections.Generic;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Framework
{
    /// <summary>
    /// Applies fetched data to the cache: values and links read from storage become the fetched
    /// (and, where not changed locally, the current) values of the members. The links are kept
    /// consistent at both ends.
    /// </summary>
    public interface IFetchHandler
    {
        /// <summary>
        /// Applies every object of the data block.
        /// </summary>
        void ApplyDataBlock(Datablock datablock);

        void ApplyAttributeValue(Locator locator, IAttribute attribute, object value);

        /// <summary>
        /// Links the object to value (null clears the link); orderNo is the position of the object
        /// in the ordered other end.
        /// </summary>
        void ApplySinglelink(Locator locator, IAssociationEnd assocEnd, Locator value, int orderNo);

        /// <summary>
        /// Sets the objects linked through the association end; linkObjects, when not null, are the
        /// objects of the association class for the links, position for position.
        /// </summary>
        void ApplyMultilink(Locator locator, IAssociationEnd assocEnd, ICollection<Locator> value, ICollection<Locator> linkObjects);

        /// <summary>
        /// Sets the links of an association end that goes through an association class; each pair
        /// is the link object and the object at the other end.
        /// </summary>
        void ApplyIndirectMultilink(Locator locator, IAssociationEnd assocEnd, ICollection<LocatorPair> value);

        void ApplyIndirectSinglelink(Locator locator, IAssociationEnd assocEnd, LocatorPair value);
    }
}
