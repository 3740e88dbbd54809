/*
 * Looks up the lock regions that cover an object, or one structural feature of an object, by
 * locator.
 */
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Cache;

namespace Eco.FrameworkImpl.LockRegions
{
    public interface IRegionFactory        
    {
        ICollection<ILockRegion> GetRegionsForObject(Locator locator);
        ICollection<ILockRegion> GetRegionsForMember(Locator locator, IStructuralFeature structuralFeature);
    }
}
