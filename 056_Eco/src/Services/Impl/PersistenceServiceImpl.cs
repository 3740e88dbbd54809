/*
 * Connects object-level persistence calls to the cache and the locator-based persistence handler.
 * Each public call first checks that the part is active, turns the given objects into locators
 * through ObjectRepresentationProvider, and hands them to PersistenceHandler or reads and writes
 * the Cache directly. Null objects and null instances are dropped on the way. Locators that come
 * back are turned into objects and gathered in lists made by VariableFactoryService. Whether an
 * object counts as loaded is decided by IsFetched, which Refresh, EnsureRange, IsRangeEnsured,
 * EnsureObject and IsLoaded share. Refresh records the time it ran, and RefreshSafePeriodic reads
 * that time.
 */
using System;
using System.Collections.Generic;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
    /// <summary>
    /// The persistence operations of an EcoSpace on objects: save, fetch (ensure), unload,
    /// discard changes and synchronization with changes made by others. Objects are turned into
    /// cache locators and handed to the persistence handler; without a persistence mapper saving
    /// makes the objects current in memory and fetching has nothing to do.
    /// </summary>
    public class PersistenceServiceImpl : EcoSpacePartWithTypeSystem, IPersistenceService
    {
        /// <summary>
        /// The largest number of locators handed to one Fetch call in EnsureRange; the setter keeps
        /// it at 1 or more.
        /// </summary>
        private int m_PageSize = 100;
        /// <summary>
        /// UTC time of the latest Refresh call. It starts at MinValue, so the first
        /// RefreshSafePeriodic call with any int interval refreshes.
        /// </summary>
        private DateTime m_LastRefresh = DateTime.MinValue;

        public PersistenceServiceImpl(IEcoTypeSystem typeSystem) : base(typeSystem)
        {
        }

        public IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }
        public ICache Cache { get; set; }
        public IPersistenceHandler PersistenceHandler { get; set; }
        public IStateService StateService { get; set; }
        public IChangeHandler ChangeHandler { get; set; }
        public IVariableFactoryService VariableFactoryService { get; set; }
        public IAutoSubscriptionService AutoSubscriptionService { get; set; }
        public IObjectFactoryService ObjectFactoryService { get; set; }
        public IEcoServiceProvider ServiceProvider { get; set; }
        public IAsyncSupportService AsyncSupportService { get; set; }

        public event EventHandler InvalidationsDone;
        public event EventHandler<InvalidateByRealtimeDoneArgs> InvalidateByRealtimeDone;

        /// <summary>Tells the listeners that a member was marked invalid by a realtime notice from the server.</summary>
        public void InvalidateByRealtime(Locator locator, IStructuralFeature feature)
        {
            // The null-conditional call means nothing happens when there is no listener.
            InvalidateByRealtimeDone?.Invoke(this, new InvalidateByRealtimeDoneArgs { Locator = locator, Feature = feature });
        }

        /// <summary>
        /// Only these four services are required. ChangeHandler and the other properties may stay
        /// null, and the members that use ChangeHandler check it themselves.
        /// </summary>
        protected override void DoActivate()
        {
            EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
            EnsurePropertySet(Cache, "Cache");
            EnsurePropertySet(PersistenceHandler, "PersistenceHandler");
            EnsurePropertySet(VariableFactoryService, "VariableFactoryService");
        }

        /// <summary>
        /// Returns null instead of throwing for a null object or null instance, so the callers can
        /// simply skip it.
        /// </summary>
        private Locator LocatorOf(IEcoObject obj)
        {
            if (obj == null)
                return null;
            IObjectInstance instance = obj.AsIObject();
            if (instance == null || instance.IsNullInstance)
                return null;
            return ObjectRepresentationProvider.LocatorForIObject(instance);
        }

        /// <summary>
        /// Drops nulls and repeats and keeps the order in which objects are first seen; for example
        /// [a, b, a, null] gives [La, Lb].
        /// </summary>
        private List<Locator> LocatorsOf<T>(IEnumerable<T> objects) where T : IEcoObject
        {
            if (objects == null)
                throw new ArgumentNullException("objects");
            List<Locator> result = new List<Locator>();
            foreach (T obj in objects)
            {
                Locator locator = LocatorOf(obj);
                if (locator != null && !result.Contains(locator))
                    result.Add(locator);
            }
            return result;
        }

        /// <summary>
        /// Clamps the range to the list; on a 4-element list, fromIndex -3 and toIndex 10 read
        /// indexes 0 to 3, and an empty list reads nothing. Unlike the other overload, it keeps
        /// duplicate locators.
        /// </summary>
        private List<Locator> LocatorsOf(IObjectList objects, int fromIndex, int toIndex)
        {
            if (objects == null)
                throw new ArgumentNullException("objects");
            List<Locator> result = new List<Locator>();
            int last = Math.Min(toIndex, objects.Count - 1);
            for (int i = Math.Max(0, fromIndex); i <= last; i++)
            {
                // InternalGet: the indexer would fetch the page again and come back here
                Locator locator = LocatorOf(objects.InternalGet(i));
                if (locator != null)
                    result.Add(locator);
            }
            return result;
        }

        /// <summary>
        /// The members that are stored: persistent and not derived, taken from the cache's class
        /// for the locator.
        /// </summary>
        private IEnumerable<IStructuralFeature> StoredMembers(Locator locator)
        {
            foreach (IStructuralFeature feature in Cache.GetUmlClass(locator).AllStructuralFeatures)
                if (feature.Persistent && !feature.IsDerived)
                    yield return feature;
        }

        /// <summary>
        /// A created object counts as fetched because storage has nothing to load for it.
        /// Multi-valued association ends are skipped, so invalid link lists alone do not make an
        /// object unfetched; only single-valued stored members decide.
        /// </summary>
        private bool IsFetched(Locator locator)
        {
            if (Cache.GetExistenceState(locator) == ExistenceState.Created)
                return true;
            foreach (IStructuralFeature feature in StoredMembers(locator))
            {
                IAssociationEnd end = feature as IAssociationEnd;
                if (end != null && !end.Multiplicity.IsSingle)
                    continue;
                if (Cache.GetMemberPersistenceState(locator, feature) == PersistenceState.Invalid)
                    return false;
            }
            return true;
        }

        public void UpdateDatabaseWithList<T>(IEnumerable<T> list) where T : IEcoObject
        {
            EnsureActive();
            // The handler gets locators with nulls and repeats already removed by LocatorsOf.
            PersistenceHandler.UpdateDatabaseWithList(LocatorsOf(list));
        }

        public bool SupportsSync
        {
            get { return PersistenceHandler != null && PersistenceHandler.SupportsSync; }
        }

        public bool IsPersistent
        {
            get { return PersistenceHandler != null && PersistenceHandler.IsPersistent; }
        }

        public int PageSize
        {
            get { return m_PageSize; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                m_PageSize = value;
            }
        }

        public DateTime LatestServerRestartDiscovered
        {
            get { return ChangeHandler == null ? DateTime.MinValue : ChangeHandler.LatestServerRestartDiscovered; }
        }

        /// <summary>
        /// Gets the changes others made and applies them (changed members are fetched again
        /// when read); with fetchValues the invalidated objects are fetched at once.
        /// </summary>
        public void Refresh(bool fetchValues)
        {
            EnsureActive();
            // The time is set before the SupportsSync check, so a call without sync support still
            // restarts the RefreshSafePeriodic interval.
            m_LastRefresh = DateTime.UtcNow;
            if (!SupportsSync)
                return;
            // Changes are first retrieved and then applied; without a ChangeHandler the apply step
            // does nothing.
            RetrieveChanges();
            ApplyAllChanges();
            if (fetchValues)
            {
                // Scans every locator in the cache and fetches all invalid objects in one call,
                // not in pages of PageSize.
                List<Locator> invalid = new List<Locator>();
                foreach (Locator locator in Cache.GetAllLocators())
                    if (!IsFetched(locator))
                        invalid.Add(locator);
                if (invalid.Count > 0)
                    PersistenceHandler.Fetch(invalid, null, FetchStrategy.Normal);
            }
            // The handler is copied before the null check. The event is not raised when sync is
            // unsupported, because of the early return above.
            EventHandler handler = InvalidationsDone;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Refreshes when the last refresh is at least secsapart seconds ago; true when it did.
        /// </summary>
        public bool RefreshSafePeriodic(int secsapart)
        {
            // For example, with secsapart 30 and the last refresh 12 seconds ago, 12 < 30, so it
            // returns false without refreshing; a zero or negative interval always refreshes.
            if ((DateTime.UtcNow - m_LastRefresh).TotalSeconds < secsapart)
                return false;
            Refresh(false);
            return true;
        }

        public void RetrieveChanges()
        {
            // The changes the handler ignored are thrown away here.
            DBChangeCollection ignored;
            RetrieveChanges(out ignored);
        }

        public void RetrieveChanges(out DBChangeCollection ignoredChanges)
        {
            EnsureActive();
            PersistenceHandler.RetrieveChanges(out ignoredChanges);
        }

        public IChange[] GetChanges()
        {
            // Gives an empty array, not null, when there is no change handler.
            return ChangeHandler == null ? new IChange[0] : ChangeHandler.GetChanges();
        }

        public void ApplyAllChanges()
        {
            if (ChangeHandler != null)
                ChangeHandler.ApplyAll();
        }

        /// <summary>
        /// A collection type yields its element type. Either way the result is null unless it is an
        /// IClass, so a collection of a data type gives null.
        /// </summary>
        private static IClass ClassOf(IClassifier resultType)
        {
            ICollectionType collection = resultType as ICollectionType;
            return (collection == null ? resultType : collection.ElementType) as IClass;
        }

        /// <summary>
        /// The objects that meet the condition, as a list of resultType (a class or a collection
        /// of one). Conditions with other result types (tuples, values) are not supported.
        /// </summary>
        public IElement GetValueWithCondition(AbstractCondition condition, int maxAnswers, int offset, IClassifier resultType)
        {
            EnsureActive();
            IClass umlClass = ClassOf(resultType);
            if (umlClass == null)
                throw new NotSupportedException("Only conditions on objects of a class can be evaluated in storage");
            // A list typed to the element class, filled in the order the handler returns the
            // locators.
            IObjectList result = VariableFactoryService.CreateTypedObjectList(umlClass, false);
            foreach (Locator locator in PersistenceHandler.GetAllWithCondition(condition, maxAnswers, offset))
                result.Add(ObjectRepresentationProvider.IObjectForLocator(locator));
            return result;
        }

        public IElementCollection GetTuplesWithCondition(AbstractCondition condition, int maxAnswers, int offset, IClassifier resultType)
        {
            IElement value = GetValueWithCondition(condition, maxAnswers, offset, resultType);
            // Returns the object list viewed as a collection.
            return value == null ? null : value.GetAsCollection();
        }

        public IObjectList GetAllWithCondition(AbstractCondition condition)
        {
            // A maxAnswers of -1 with offset 0 asks for every match.
            return GetAllWithCondition(condition, -1, 0);
        }

        /// <summary>
        /// The objects that meet the condition (a maxAnswers below 0 means all).
        /// </summary>
        public IObjectList GetAllWithCondition(AbstractCondition condition, int maxAnswers, int offset)
        {
            EnsureActive();
            // An untyped list, so matches of different classes fit in it.
            IObjectList result = VariableFactoryService.CreateUntypedObjectList(false);
            foreach (Locator locator in PersistenceHandler.GetAllWithCondition(condition, maxAnswers, offset))
                result.Add(ObjectRepresentationProvider.IObjectForLocator(locator));
            return result;
        }

        public Datablock GetObjectsWithCondition(AbstractCondition condition, int maxAnswers, int offset)
        {
            EnsureActive();
            // Returns the handler's datablock as it is, without turning anything into objects.
            return PersistenceHandler.GetValueWithCondition(condition, maxAnswers, offset);
        }

        /// <summary>
        /// Adds to the list the objects that must be saved with it (the other ends of changed
        /// links), so that saving the list leaves the database consistent.
        /// </summary>
        public void EnsureEnclosure(IObjectList objects)
        {
            EnsureActive();
            // Null entries are dropped, so known can be smaller than objects.Count.
            List<Locator> locators = LocatorsOf(objects, 0, objects.Count - 1);
            // The loop treats the entries from index known onward as the ones EnsureEnclosure
            // added, and only those are appended to the list as objects.
            int known = locators.Count;
            EnclosureHandler.EnsureEnclosure(Cache, locators, false);
            for (int i = known; i < locators.Count; i++)
                objects.Add(ObjectRepresentationProvider.IObjectForLocator(locators[i]));
        }

        /// <summary>
        /// Drops the loaded values of objects without unsaved changes; they are fetched again
        /// when used.
        /// </summary>
        public void Unload<T>(IEnumerable<T> objects) where T : IEcoObject
        {
            EnsureActive();
            List<Locator> clean = new List<Locator>();
            // Objects with unsaved changes are left alone so their edits survive. The others are
            // invalidated, so their next read fetches them again.
            foreach (Locator locator in LocatorsOf(objects))
                if (!Cache.IsDirty(locator))
                    clean.Add(locator);
            PersistenceHandler.SuspectExternalUpdateInvalidate(clean);
        }

        /// <summary>
        /// Puts the fetched values back into the changed members of the objects.
        /// </summary>
        public void DiscardChanges<T>(IEnumerable<T> objects) where T : IEcoObject
        {
            EnsureActive();
            // Only members in the Modified state are restored, from their fetched value, and then
            // marked Current. The object's existence state is not touched.
            foreach (Locator locator in LocatorsOf(objects))
                foreach (IStructuralFeature feature in StoredMembers(locator))
                    if (Cache.GetMemberPersistenceState(locator, feature) == PersistenceState.Modified)
                    {
                        Cache.SetCurrentValue(locator, feature, Cache.GetFetchedValue(locator, feature));
                        Cache.SetMemberPersistenceState(locator, feature, PersistenceState.Current);
                    }
        }

        public bool IsLoaded(IEcoObject obj)
        {
            EnsureActive();
            Locator locator = LocatorOf(obj);
            // Cache.Contains is checked first so IsFetched is never asked about a locator the
            // cache does not hold.
            return locator != null && Cache.Contains(locator) && IsFetched(locator);
        }

        public void EnsureRange(IObjectList objects, int fromIndex, int toIndex)
        {
            EnsureActive();
            // Without a persistent handler there is nothing to fetch, and the list is not read.
            if (!IsPersistent)
                return;
            List<Locator> toFetch = new List<Locator>();
            foreach (Locator locator in LocatorsOf(objects, fromIndex, toIndex))
                if (!IsFetched(locator))
                    toFetch.Add(locator);
            // Fetches in pages; for example, 250 unfetched objects with PageSize 100 give fetches
            // of 100, 100 and 50.
            for (int start = 0; start < toFetch.Count; start += m_PageSize)
                PersistenceHandler.Fetch(toFetch.GetRange(start, Math.Min(m_PageSize, toFetch.Count - start)), null, FetchStrategy.Normal);
        }

        public bool IsRangeEnsured(IObjectList objects, int fromIndex, int toIndex)
        {
            // Unlike EnsureRange, this does not stop early when storage is not persistent; it
            // answers from the cache state alone.
            EnsureActive();
            foreach (Locator locator in LocatorsOf(objects, fromIndex, toIndex))
                if (!IsFetched(locator))
                    return false;
            return true;
        }

        public void EnsureObject(IObjectInstance obj)
        {
            EnsureActive();
            Locator locator = LocatorOf(obj);
            // Skips objects that are not persistent or are already fetched, and fetches a single
            // locator otherwise.
            if (locator != null && IsPersistent && !IsFetched(locator))
                PersistenceHandler.Fetch(new Locator[] { locator }, null, FetchStrategy.Normal);
        }

        public IObjectList EnsureRelatedObjects<T>(IEnumerable<T> objects, string memberName) where T : IEcoObject
        {
            if (memberName == null)
                throw new ArgumentNullException("memberName");
            EnsureActive();
            List<Locator> locators = LocatorsOf(objects);
            IObjectList result = VariableFactoryService.CreateUntypedObjectList(false);
            // On empty input it returns before memberName is resolved, so an unknown name raises
            // no error then.
            if (locators.Count == 0)
                return result;
            // The member is looked up on the first object's class only, and the same end is then
            // used for every object.
            IAssociationEnd end = Cache.GetUmlClass(locators[0]).AllStructuralFeatures.GetItemByName(memberName) as IAssociationEnd;
            if (end == null)
                throw new ArgumentException(memberName + " is not an association end of " + Cache.GetUmlClass(locators[0]).Name, "memberName");
            return EnsureRelated(locators, end);
        }

        public IObjectList EnsureRelatedObjects<T>(IEnumerable<T> objects, IAssociationEnd associationEnd) where T : IEcoObject
        {
            if (associationEnd == null)
                throw new ArgumentNullException("associationEnd");
            EnsureActive();
            return EnsureRelated(LocatorsOf(objects), associationEnd);
        }

        private IObjectList EnsureRelated(List<Locator> locators, IAssociationEnd end)
        {
            IObjectList result = VariableFactoryService.CreateUntypedObjectList(false);
            // The result holds the objects for the locators FetchLinksWithObjects returns, in that
            // order.
            foreach (Locator locator in PersistenceHandler.FetchLinksWithObjects(locators, end))
                result.Add(ObjectRepresentationProvider.IObjectForLocator(locator));
            return result;
        }

        public void SuspectExternalUpdateInvalidate<T>(IEnumerable<T> list) where T : IEcoObject
        {
            EnsureActive();
            // Unlike Unload, this invalidates dirty objects as well.
            PersistenceHandler.SuspectExternalUpdateInvalidate(LocatorsOf(list));
        }

        public override void CleanForFree()
        {
            // Afterwards SupportsSync and IsPersistent report false because PersistenceHandler is
            // null, and clearing the events releases their listeners.
            ObjectRepresentationProvider = null;
            Cache = null;
            PersistenceHandler = null;
            StateService = null;
            ChangeHandler = null;
            VariableFactoryService = null;
            AutoSubscriptionService = null;
            ObjectFactoryService = null;
            ServiceProvider = null;
            AsyncSupportService = null;
            InvalidationsDone = null;
            InvalidateByRealtimeDone = null;
            base.CleanForFree();
        }
    }
}
