/*
 * Describes a lock region by its root class and root locator, its definition, its region elements
 * and a string identifier.
 */
using System;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Cache;
using Eco.DataRepresentation;

namespace Eco.FrameworkImpl.LockRegions
{
    public interface ILockRegion
    {
        IClass RootClass { get; }
        Locator RootLocator { get; }
        TBoldConcreteRegionDefinition Definition { get; }
        ICollection<TRegionElement> GetRegionElements();
        String RegionId { get; }
    }
}
