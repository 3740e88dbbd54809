/*
 * Turns a set of locators into one OptimisticLockingPrecondition whose Datablock has an
 * ObjectContents per checked object, keyed by the object's id. For each member that qualifies, it
 * stores the fetched value at that member's IndexInAllStructuralFeatures, converted by LockValue.
 * Only Cache is read, and it must be set before activation.
 */
using System;
using System.Collections.Generic;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.FrameworkImpl.LockRegions;
using Eco.Internal.CoreGate;
using Eco.Persistence;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.OptimisticLocking
{
    /// <summary>
    /// Builds the optimistic locking precondition of an update: for each saved object that exists
    /// in the database, the values the object had when fetched, for the members its class's
    /// OptimisticLockingMode names (the modified members, all members, or none for TimeStamp, where
    /// the id's timestamp is compared). The database refuses the update when the stored values
    /// differ.
    /// </summary>
    public class OptimisticLockHandler : EcoSpacePartWithTypeSystem, IDefaultOptimisticLockHandler
    {
        public OptimisticLockHandler(IEcoTypeSystem typeSystem) : base(typeSystem)
        {
        }

        public IPersistenceHandler PersistenceHandler { get; set; }

        public ICache Cache { get; set; }

        public IRegionFactory RegionFactory { get; set; }

        public IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

        protected override void DoActivate()
        {
            // Only Cache is checked here because CreatePrecondition uses nothing else. The other
            // properties may stay null.
            EnsurePropertySet(Cache, "Cache");
        }

        /// <summary>
        /// Null becomes a NullValue marker so that a member fetched as null still gets a value to
        /// compare. A single link's locator becomes its object's id with order 0.
        /// </summary>
        private static object LockValue(ICache cache, object value)
        {
            if (value == null)
                return new ObjectContents.NullValue();
            Locator single = value as Locator;
            if (single != null)
                return new SingleAssociationEnd(cache.GetIdByLocator(single), 0);
            return value;
        }

        public OptimisticLockingPrecondition CreatePrecondition(IEnumerable<Locator> locators)
        {
            if (locators == null)
                throw new ArgumentNullException("locators");
            EnsureActive();
            OptimisticLockingPrecondition precondition = new OptimisticLockingPrecondition();
            foreach (Locator locator in locators)
            {
                // Created objects have no stored row yet, so there is nothing to compare them
                // against.
                if (locator == null || !Cache.Contains(locator) || Cache.GetExistenceState(locator) == ExistenceState.Created)
                    continue;
                IClass umlClass = Cache.GetUmlClass(locator);
                OptimisticLockingMode mode = umlClass.OptimisticLockingMode;
                if (mode == OptimisticLockingMode.Off)
                    continue;
                // The contents are made before the TimeStamp check, so a TimeStamp object still
                // gets an empty entry, while an Off object gets none.
                ObjectContents contents = precondition.Datablock.GetEnsuredObjectContents(Cache.GetIdByLocator(locator));
                if (mode == OptimisticLockingMode.TimeStamp)
                    continue;
                foreach (IStructuralFeature feature in umlClass.AllStructuralFeatures)
                {
                    if (!feature.Persistent || feature.IsDerived)
                        continue;
                    IAssociationEnd end = feature as IAssociationEnd;
                    // Only single link ends are compared; multi link ends are skipped.
                    if (end != null && !end.Multiplicity.IsSingle)
                        continue;
                    PersistenceState state = Cache.GetMemberPersistenceState(locator, feature);
                    // An Invalid member has no fetched value to compare.
                    if (state == PersistenceState.Invalid)
                        continue;
                    // Say three persistent attributes have been fetched and one is modified:
                    // ModifiedMembers stores one value, while any other mode stores all three.
                    if (mode == OptimisticLockingMode.ModifiedMembers && state != PersistenceState.Modified)
                        continue;
                    // The fetched value, not the current one, is what storage should still hold.
                    contents.SetMember(feature.IndexInAllStructuralFeatures, LockValue(Cache, Cache.GetFetchedValue(locator, feature)));
                }
            }
            return precondition;
        }

        /// <summary>
        /// The handler keeps no state between updates, so it reads nothing back.
        /// </summary>
        protected override void DoDeserialize(System.IO.Stream source, System.IO.BinaryReader reader)
        {
            // Running the activation check again makes sure Cache is set after reading.
            DoActivate();
        }

        public override void CleanForFree()
        {
            PersistenceHandler = null;
            Cache = null;
            RegionFactory = null;
            ObjectRepresentationProvider = null;
            base.CleanForFree();
        }
    }
}
