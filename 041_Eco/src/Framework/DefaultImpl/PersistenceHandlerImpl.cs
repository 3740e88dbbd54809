/*
 * Sits between the cache and an optional IPersistenceMapper. Reads turn Locators into storable
 * ObjectIds, call the mapper, and pass the returned datablock to OnPreviewFetchedDataBlock and
 * then FetchHandler, which writes it into the cache. A save filters the given Locators to dirty
 * cached ones and builds a datablock with BuildBlockForUpdate. It sends that block with a
 * precondition, applies id translations, then resets member and existence states and raises
 * ObjectsUpdated. RetrieveChanges feeds changes made by others into ChangeHandler.
 * SuspectExternalUpdateInvalidate marks unchanged members Invalid. Cache and FetchHandler must be
 * set before activation; without a mapper, reads return early and history or query methods throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Internal.CoreGate;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Framework.DefaultImpl
{
    /// <summary>
    /// Moves object state between the cache and the persistence mapper. Without a mapper the
    /// objects live in memory only: nothing is fetched, and saving just makes the saved objects
    /// current (new objects existing, deleted objects gone, changed members unchanged).
    /// With a mapper, saving sends the new, deleted and changed objects (only the changed members,
    /// or all members when UpdateWholeObjects is set) as one datablock, applies the ids the
    /// database gave the new objects, and then makes the objects current.
    /// </summary>
    public class PersistenceHandlerImpl : EcoSpacePartWithTypeSystem, IDefaultPersistenceHandlerImpl
    {
        /// <summary>
        /// The type system is kept by the base class.
        /// </summary>
        public PersistenceHandlerImpl(IEcoTypeSystem typeSystem) : base(typeSystem)
        {
        }

        /// <summary>
        /// Null means a memory-only space: IsPersistent, SupportsSync and MaxSavedVersion test it,
        /// and methods that need it go through EnsuredMapper.
        /// </summary>
        public IPersistenceMapper PersistenceMapper { get; set; }

        /// <summary>
        /// Required by DoActivate; it receives every non-null fetched datablock.
        /// </summary>
        public IFetchHandler FetchHandler { get; set; }

        /// <summary>
        /// When true, a save sends every stored member of each saved object, not only the Modified
        /// ones.
        /// </summary>
        public bool UpdateWholeObjects { get; set; }

        /// <summary>
        /// Optional; when null, updates carry only the model-checksum precondition.
        /// </summary>
        public IOptimisticLockHandler OptimisticLockHandler { get; set; }

        public ICache Cache { get; set; }

        public IChangeHandler ChangeHandler { get; set; }

        /// <summary>
        /// AsyncSupportService, FetchConsolidationService and DirtyListService are only stored and
        /// cleared by this class.
        /// </summary>
        public IAsyncSupportService AsyncSupportService { get; set; }

        public IFetchConsolidationService FetchConsolidationService { get; set; }

        /// <summary>The checksum of the model, sent with each update so the database can refuse a
        /// different model.</summary>
        public int CurrentModelChecksumForPrecondition { get; set; }

        public IDirtyListService DirtyListService { get; set; }

        /// <summary>
        /// Raised once per successful save, with the Locators that were saved.
        /// </summary>
        public event LocatorArrayEventHandler ObjectsUpdated;

        /// <summary>
        /// Raised with each non-null fetched block just before FetchHandler applies it.
        /// </summary>
        public event EventHandler<PreviewFetchedDataBlockArgs> OnPreviewFetchedDataBlock;

        protected override void DoActivate()
        {
            // The mapper is deliberately not checked here, since a space may run without one.
            EnsurePropertySet(Cache, "Cache");
            EnsurePropertySet(FetchHandler, "FetchHandler");
        }

        public bool IsPersistent
        {
            get { return PersistenceMapper != null; }
        }

        public bool SupportsSync
        {
            // False without a mapper, which makes RetrieveChanges return at once.
            get { return PersistenceMapper != null && PersistenceMapper.SupportsSync; }
        }

        private IPersistenceMapper EnsuredMapper()
        {
            // Used by the history and condition-query methods, which have no meaning without a
            // database, so they throw InvalidOperationException instead of returning empty.
            if (PersistenceMapper == null)
                throw new InvalidOperationException("The EcoSpace has no persistence mapper");
            return PersistenceMapper;
        }

        public int MaxSavedVersion
        {
            get
            {
                // A memory-only space reports version 0.
                if (PersistenceMapper == null)
                    return 0;
                int version;
                // Asks for the version in effect at the latest possible time, which is the newest
                // saved version.
                PersistenceMapper.VersionForTime(DateTime.MaxValue, out version);
                return version;
            }
        }

        public DateTime TimeForVersion(int version)
        {
            DateTime time;
            EnsuredMapper().TimeForVersion(version, out time);
            return time;
        }

        public int VersionAtTime(DateTime time)
        {
            int version;
            EnsuredMapper().VersionForTime(time, out version);
            return version;
        }

        /// <summary>
        /// Skips Locators without an id and those whose id is not storable. For example, three
        /// Locators of which one is an unsaved new object give a list of two ids.
        /// </summary>
        private ObjectIdList IdsOf(IEnumerable<Locator> locators)
        {
            ObjectIdList ids = new ObjectIdList();
            foreach (Locator locator in locators)
            {
                ObjectId id = Cache.GetIdByLocator(locator);
                if (id != null && id.IsStorable)
                    ids.Add(id);
            }
            return ids;
        }

        /// <summary>
        /// IndexInAllStructuralFeatures is the member number the mapper and datablocks use, the
        /// same index ApplyDataBlock reads back.
        /// </summary>
        private static int[] MemberIds(IStructuralFeature[] members)
        {
            // An empty list asks the mapper for all members.
            if (members == null)
                return new int[0];
            // For example, members at indexes 2 and 5 give {2, 5}.
            int[] result = new int[members.Length];
            for (int i = 0; i < members.Length; i++)
                result[i] = members[i].IndexInAllStructuralFeatures;
            return result;
        }

        private void ApplyFetched(Datablock datablock)
        {
            // When the mapper returns no block, nothing is applied and the preview event is not
            // raised.
            if (datablock == null)
                return;
            // The delegate is copied to a local, so an unsubscribe between the test and the call
            // cannot cause a call on null.
            EventHandler<PreviewFetchedDataBlockArgs> preview = OnPreviewFetchedDataBlock;
            if (preview != null)
                preview(this, new PreviewFetchedDataBlockArgs(datablock));
            // FetchHandler keeps Modified members unchanged, so fetched values never overwrite
            // unsaved edits.
            FetchHandler.ApplyDataBlock(datablock);
        }

        /// <summary>
        /// Fetches the members (all when members is null) of the stored objects; objects not saved
        /// yet and a space without mapper have nothing to fetch.
        /// </summary>
        public void Fetch(ICollection<Locator> locators, IStructuralFeature[] members, FetchStrategy FetchStrategy)
        {
            // The null check comes first, so it throws even in a memory-only space.
            if (locators == null)
                throw new ArgumentNullException("locators");
            if (PersistenceMapper == null)
                return;
            ObjectIdList ids = IdsOf(locators);
            // When no Locator has a storable id, the mapper is never called.
            if (ids.Count == 0)
                return;
            Datablock datablock;
            PersistenceMapper.Fetch(ids, out datablock, MemberIds(members), FetchStrategy);
            ApplyFetched(datablock);
        }

        /// <summary>
        /// Fetches the link of the objects and the objects at its other end; returns those objects.
        /// </summary>
        public ICollection<Locator> FetchLinksWithObjects(ICollection<Locator> objects, IAssociationEnd assocEnd)
        {
            if (objects == null)
                throw new ArgumentNullException("objects");
            if (assocEnd == null)
                throw new ArgumentNullException("assocEnd");
            // The first fetch loads only the link member, so the cache knows the linked objects.
            Fetch(objects, new IStructuralFeature[] { assocEnd }, FetchStrategy.LazySingle);
            List<Locator> linked = new List<Locator>();
            // The set drops duplicates while the list keeps first-seen order. For example, A
            // linking X and B linking X and Y give [X, Y].
            HashSet<Locator> seen = new HashSet<Locator>();
            foreach (Locator locator in objects)
            {
                // A single link reads as a Locator and a multi link as an enumerable; a null value
                // contributes nothing.
                object value = Cache.GetCurrentValue(locator, assocEnd);
                Locator single = value as Locator;
                if (single != null)
                {
                    if (seen.Add(single))
                        linked.Add(single);
                }
                else if (value is IEnumerable<Locator>)
                    foreach (Locator l in (IEnumerable<Locator>)value)
                        if (l != null && seen.Add(l))
                            linked.Add(l);
            }
            // The second fetch loads all members of the linked objects; IdsOf drops those not yet
            // stored.
            Fetch(linked, null, FetchStrategy.LazySingle);
            return linked;
        }

        public ICollection<Locator> GetAllWithCondition(AbstractCondition condition, int maxAnswers, int offset)
        {
            if (condition == null)
                throw new ArgumentNullException("condition");
            ObjectIdList ids;
            // maxAnswers and offset are passed to the mapper unchanged, for paging.
            EnsuredMapper().FetchIDListWithCondition(condition, out ids, maxAnswers, offset);
            // A null id list gives an empty result. Each id gets a Locator from the cache.
            List<Locator> result = new List<Locator>(ids == null ? 0 : ids.Count);
            if (ids != null)
                foreach (ObjectId id in ids)
                    result.Add(Cache.GetEnsuredLocatorById(id));
            return result;
        }

        public Datablock GetValueWithCondition(AbstractCondition condition, int maxAnswers, int offset)
        {
            if (condition == null)
                throw new ArgumentNullException("condition");
            Datablock result;
            // The block is returned as the mapper gave it and is not written into the cache,
            // unlike Fetch.
            EnsuredMapper().FetchDatablockWithCondition(condition, out result, maxAnswers, offset);
            return result;
        }

        private static IEnumerable<IStructuralFeature> StoredMembers(ICache cache, Locator locator)
        {
            // Only persistent, non-derived members are saved, reset by MakeCurrent or invalidated.
            foreach (IStructuralFeature feature in cache.GetUmlClass(locator).AllStructuralFeatures)
                if (feature.Persistent && !feature.IsDerived)
                    yield return feature;
        }

        private IEnumerable<IStructuralFeature> StoredMembers(Locator locator)
        {
            return StoredMembers(Cache, locator);
        }

        private static ObjectId IdOf(ICache cache, Locator locator)
        {
            // A null Locator gives a null id, which is how an empty single link is sent.
            return locator == null ? null : cache.GetIdByLocator(locator);
        }

        /// <summary>
        /// The value of a member as a datablock holds it: ids instead of locators.
        /// </summary>
        private static object StoredValue(ICache cache, Locator locator, IStructuralFeature feature)
        {
            object value = cache.GetCurrentValue(locator, feature);
            if (!(feature is IAssociationEnd))
                return value ?? new ObjectContents.NullValue();
            Locator single = value as Locator;
            // A Locator, or an association end holding null, becomes a SingleAssociationEnd with
            // order 0.
            if (single != null || value == null)
                return new SingleAssociationEnd(IdOf(cache, single), 0);
            ObjectIdList ids = new ObjectIdList();
            // Any other link value is read as Locators; a null Locator becomes a null id in the
            // list.
            foreach (Locator l in (IEnumerable<Locator>)value)
                ids.Add(IdOf(cache, l));
            return new MultiAssociationEnd(ids);
        }

        private Datablock BuildUpdateBlock(ICollection<Locator> locators)
        {
            // Deletions are always included, so a save also sends the objects to delete.
            return BuildBlockForUpdate(Cache, locators, UpdateWholeObjects, true);
        }

        /// <summary>
        /// The objects as a save sends them: new objects and, with wholeObjects, all objects with
        /// every stored member, the others with their changed members; deleted objects (without
        /// members) only with includeDeleted. DataMigrate writes a whole cache this way.
        /// </summary>
        public static Datablock BuildBlockForUpdate(ICache cache, IEnumerable<Locator> locators, bool wholeObjects, bool includeDeleted)
        {
            Datablock datablock = new Datablock();
            foreach (Locator locator in locators)
            {
                ExistenceState existence = cache.GetExistenceState(locator);
                if (existence == ExistenceState.Deleted && !includeDeleted)
                    continue;
                // Each object gets an entry keyed by its id, and its existence state is recorded
                // before members are added.
                ObjectContents contents = datablock.GetEnsuredObjectContents(cache.GetIdByLocator(locator));
                contents.ExistenceState = existence;
                // A deleted object carries only its existence state, with no members.
                if (existence == ExistenceState.Deleted)
                    continue;
                foreach (IStructuralFeature feature in StoredMembers(cache, locator))
                {
                    IAssociationEnd end = feature as IAssociationEnd;
                    // A multi link whose other end is single is stored at that end; links of
                    // many-to-many associations are sent from both ends.
                    if (end != null && !end.Multiplicity.IsSingle && end.OppositeEnd != null && end.OppositeEnd.Multiplicity.IsSingle)
                        continue;
                    // For example, with five stored members, an Existing object with one Modified
                    // member sends one member, while a Created object sends all five.
                    if (wholeObjects || existence == ExistenceState.Created ||
                        cache.GetMemberPersistenceState(locator, feature) == PersistenceState.Modified)
                        contents.SetMember(feature.IndexInAllStructuralFeatures, StoredValue(cache, locator, feature));
                }
            }
            return datablock;
        }

        private UpdatePrecondition CreatePrecondition(ICollection<Locator> locators)
        {
            if (OptimisticLockHandler != null)
            {
                // The locking precondition also carries the model checksum, so both checks travel
                // together.
                OptimisticLockingPrecondition locking = OptimisticLockHandler.CreatePrecondition(locators);
                locking.ModelChecksum = CurrentModelChecksumForPrecondition;
                return locking;
            }
            ModelChecksumPrecondition precondition = new ModelChecksumPrecondition();
            precondition.ModelChecksum = CurrentModelChecksumForPrecondition;
            return precondition;
        }

        /// <summary>
        /// Saves the objects; see the class summary. Afterwards ObjectsUpdated is raised with the
        /// saved objects.
        /// </summary>
        public void UpdateDatabaseWithList(ICollection<Locator> locators)
        {
            if (locators == null)
                throw new ArgumentNullException("locators");
            EnsureActive();
            // Null, uncached and clean Locators are skipped, and duplicates are kept once; the
            // first-seen order is preserved.
            List<Locator> toSave = new List<Locator>();
            foreach (Locator locator in locators)
                if (locator != null && Cache.Contains(locator) && Cache.IsDirty(locator) && !toSave.Contains(locator))
                    toSave.Add(locator);
            // With nothing dirty, neither the mapper nor ObjectsUpdated is called.
            if (toSave.Count == 0)
                return;
            if (PersistenceMapper != null)
            {
                Datablock datablock = BuildUpdateBlock(toSave);
                IdTranslationList translations;
                int version;
                SyncVersion syncVersion;
                UpdateResult result;
                // All dirty objects go to the mapper in one call with one precondition.
                PersistenceMapper.Update(datablock, CreatePrecondition(toSave), out translations, out version, out syncVersion, out result);
                // A failure throws before any id is translated or state reset, so the objects stay
                // dirty.
                if (result != null && result.Failed)
                    throw new InvalidOperationException(result.FailureReason);
                // Replaces the ids of the new objects with those the database assigned.
                if (translations != null)
                    Cache.ApplyTranslationList(translations);
                // The new sync version goes to ChangeHandler through IgnoreVersion;
                // RetrieveChanges passes ChangeHandler.IgnoreVersions to the mapper.
                if (syncVersion != null && ChangeHandler != null)
                    ChangeHandler.IgnoreVersion(syncVersion);
            }
            // This also runs without a mapper, so a memory-only save only changes states.
            foreach (Locator locator in toSave)
                MakeCurrent(locator);
            LocatorArrayEventHandler handler = ObjectsUpdated;
            if (handler != null)
                handler(this, new LocatorCollectionEventArgs(toSave));
        }

        /// <summary>
        /// A saved object: a deleted one leaves the cache, the others exist and have current members.
        /// </summary>
        private void MakeCurrent(Locator locator)
        {
            ExistenceState existence = Cache.GetExistenceState(locator);
            if (existence == ExistenceState.Deleted)
            {
                // A saved deletion removes the object from the cache; nothing further is done for
                // it.
                Cache.RemoveLocator(locator);
                return;
            }
            // Only Modified members are reset; members in other states keep them.
            foreach (IStructuralFeature feature in StoredMembers(locator))
                if (Cache.GetMemberPersistenceState(locator, feature) == PersistenceState.Modified)
                    Cache.SetMemberPersistenceState(locator, feature, PersistenceState.Current);
            if (existence == ExistenceState.Created)
                Cache.SetExistenceState(locator, ExistenceState.Existing);
        }

        /// <summary>
        /// The objects may have been changed by someone else: their members without unsaved
        /// changes are fetched again when next read.
        /// </summary>
        public void SuspectExternalUpdateInvalidate(ICollection<Locator> locators)
        {
            if (locators == null)
                throw new ArgumentNullException("locators");
            if (PersistenceMapper == null)
                return;
            foreach (Locator locator in locators)
            {
                // Objects not in the cache, and Created ones that the database never held, are
                // skipped.
                if (!Cache.Contains(locator) || Cache.GetExistenceState(locator) == ExistenceState.Created)
                    continue;
                foreach (IStructuralFeature feature in StoredMembers(locator))
                    if (Cache.GetMemberPersistenceState(locator, feature) == PersistenceState.Current)
                        Cache.SetMemberPersistenceState(locator, feature, PersistenceState.Invalid);
            }
        }

        /// <summary>
        /// Asks the mapper for the changes made by others since the last call and hands them to
        /// the change handler; changes of objects not in the cache are returned as ignored.
        /// </summary>
        public void RetrieveChanges(out DBChangeCollection ignoredChanges)
        {
            // The out list is always created, so callers get an empty collection even on an early
            // return.
            ignoredChanges = new DBChangeCollection();
            if (PersistenceMapper == null || !PersistenceMapper.SupportsSync)
                return;
            // ChangeHandler is required only when there is something to retrieve.
            if (ChangeHandler == null)
                throw new InvalidOperationException(GetType().Name + ".ChangeHandler is not set");
            DBChangeCollection changes;
            SyncVersion lastSyncVersion;
            // ChangesCurrentTo is the starting point; it moves on to lastSyncVersion at the end.
            PersistenceMapper.GetChangesSince(ChangeHandler.ChangesCurrentTo, ChangeHandler.IgnoreVersions, out changes, out lastSyncVersion);
            if (changes != null)
            {
                // When the mapper reports All, the whole cache is marked changed and the
                // individual changes are not read.
                if (changes.All)
                    ChangeHandler.AddAllChanged();
                else
                    foreach (DBChange change in changes)
                    {
                        if (change.Kind == DBChange.ChangeKind.ObjectCreated)
                        {
                            // A created object is passed by id, because it has no Locator in this
                            // cache.
                            ChangeHandler.AddObjectCreated(change.ObjectId);
                            continue;
                        }
                        Locator locator = Cache.GetLocatorById(change.ObjectId);
                        if (locator == null)
                        {
                            // A change to an object this cache never loaded is returned to the
                            // caller instead of being handled.
                            ignoredChanges.Add(change);
                            continue;
                        }
                        if (change.Kind == DBChange.ChangeKind.ObjectDeleted)
                            ChangeHandler.AddObjectDeleted(locator);
                        else
                        {
                            IStructuralFeatureCollection features = Cache.GetUmlClass(locator).AllStructuralFeatures;
                            // Embedded changes mark every persistent, non-derived member except
                            // multi links.
                            if (change.EmbeddedMembersChanged)
                                foreach (IStructuralFeature feature in features)
                                    if (feature.Persistent && !feature.IsDerived && !(feature is IAssociationEnd && !feature.Multiplicity.IsSingle))
                                        ChangeHandler.AddMemberChanged(locator, feature);
                            if (change.MemberIds != null)
                                foreach (int memberId in change.MemberIds)
                                    if (memberId >= 0 && memberId < features.Count)
                                        ChangeHandler.AddMemberChanged(locator, features[memberId]);
                        }
                    }
            }
            // Without a new version, the next call asks again from the same point.
            if (lastSyncVersion != null)
                ChangeHandler.ChangesCurrentTo = lastSyncVersion;
        }

        public override void CleanForFree()
        {
            // Drops every service reference and both event subscriber lists, then lets the base
            // class clean up.
            PersistenceMapper = null;
            FetchHandler = null;
            OptimisticLockHandler = null;
            Cache = null;
            ChangeHandler = null;
            AsyncSupportService = null;
            FetchConsolidationService = null;
            DirtyListService = null;
            ObjectsUpdated = null;
            OnPreviewFetchedDataBlock = null;
            base.CleanForFree();
        }
    }
}
