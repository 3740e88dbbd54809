using System;
using System.Collections.Generic;
using Eco.Cache;
using Eco.Framework;
using Eco.Internal.CoreGate;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.LockRegions
{
    /// <summary>
    /// Finds the lock regions of objects and members. The model declares no region definitions
    /// (TBoldConcreteRegionDefinition holds none), so every object and member is in no region.
    /// </summary>
    public class TBoldRegionFactory : EcoSpacePartWithTypeSystem, IDefaultRegionFactoryImpl
    {
        public TBoldRegionFactory(IEcoTypeSystem typeSystem) : base(typeSystem)
        {
        }

        public IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

        public ICache Cache { get; set; }

        public ICollection<ILockRegion> GetRegionsForObject(Locator locator)
        {
            if (locator == null)
                throw new ArgumentNullException("locator");
            return new List<ILockRegion>();
        }

        public ICollection<ILockRegion> GetRegionsForMember(Locator locator, IStructuralFeature structuralFeature)
        {
            if (locator == null)
                throw new ArgumentNullException("locator");
            if (structuralFeature == null)
                throw new ArgumentNullException("structuralFeature");
            return new List<ILockRegion>();
        }

        public override void CleanForFree()
        {
            ObjectRepresentationProvider = null;
            Cache = null;
            base.CleanForFree();
        }
    }
}
