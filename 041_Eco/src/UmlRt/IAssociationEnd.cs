/*
 * A COM-visible contract for one end of an association, extending IStructuralFeature with
 * navigability, ordering, aggregation, delete and region settings. Many of its members return
 * other IAssociationEnd values: the opposite end, the main end and several ends tied to an
 * association class. Through these properties an end links to the rest of its association.
 */
using System;
using Eco.UmlRt;

namespace Eco.UmlRt
{
	using System;

    using System.Runtime.InteropServices;
    /// <summary>
    /// Summary description for IAssociationEnd.
    /// </summary>
    [Guid("C92F4578-2C3B-490F-B3FF-9D4017ABA5D0")]
    [ComVisible(true)]
    public interface IAssociationEnd : IStructuralFeature
    {
        bool IsNavigable { get; }
        OrderingKind Ordering { get; }
        AggregationKind Aggregation { get; }
        IAssociationEnd OppositeEnd { get; }
        IAssociation Association { get; }
        AssociationEndKind AssociationEndKind { get; }
        /// <summary>
        /// Marked Obsolete without the error flag, so code that uses it still compiles, with a
        /// warning.
        /// </summary>
        [Obsolete("All properties moved to IAssociationEnd")]
        IEcoAssociationEnd EcoAssociationEnd { get; }
        IClass Class_ { get; }
        IClass AssociationClass { get; }
        IAssociationEnd AssociationClassEndPointingHere { get; }
        IAssociationEnd AssociationClassEndPointingAway { get; }
		IAssociationEnd EndPointingToAssociationClass { get; }
        DeleteAction DeleteAction { get; }
        AssociationEndDefaultRegionMode DefaultRegionMode { get; }
        IAssociationEnd MainAssociationEnd { get; }
        LinkFetchStrategy LinkFetchStrategy { get; }
    }
}
