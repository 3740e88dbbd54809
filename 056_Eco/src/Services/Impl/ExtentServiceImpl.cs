/*
 * Answers instance queries for a model class by scanning the cache, and keeps two publisher tables
 * per class so subscribers learn when instances join or leave. DoActivate hooks the cache's
 * LocatorAdded and DirtyChanged events. Their handlers turn existence states into added or removed
 * notices for the publishers of the object's class and of each superclass. AllInstances first
 * calls EnsureExtentFetched, which loads a persistent extent through the persistence handler and
 * records the class with its subclasses in m_FetchedExtents, then returns the cache scan of
 * AllLoadedInstances. Unload and DoDeactivate clear that record, so the next AllInstances fetches
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
    /// <summary>
    /// The instances of a class: AllLoadedInstances are the objects of the class (and its
    /// subclasses) in the cache that are not deleted; AllInstances first fetches the class extent
    /// once in a persistent space. Readers inside an auto subscription context are subscribed to
    /// objects added to and removed from the extent.
    /// </summary>
    public class ExtentServiceImpl : EcoSpacePartWithTypeSystem, IExtentService
    {
        /// <summary>
        /// One publisher per class, created on the first subscription. Send reaches the publisher
        /// of every class in the object's superclass chain, so a subscriber to a base class hears
        /// of objects of its subclasses.
        /// </summary>
        private readonly Dictionary<IClass, Publisher> m_AddedPublishers = new Dictionary<IClass, Publisher>();
        private readonly Dictionary<IClass, Publisher> m_RemovedPublishers = new Dictionary<IClass, Publisher>();
        /// <summary>
        /// Classes whose extent was fetched since activation. Fetching a class also marks every
        /// class that IsA it, since their instances are part of its extent.
        /// </summary>
        private readonly HashSet<IClass> m_FetchedExtents = new HashSet<IClass>();
        /// <summary>
        /// The cache whose events were hooked, held apart from Cache so DoDeactivate unhooks that
        /// same instance even if Cache was set to another one since.
        /// </summary>
        private ICache m_SubscribedCache;

        public ExtentServiceImpl(IEcoTypeSystem typeSystem) : base(typeSystem)
        {
        }

        public IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

        public IObjectFactoryService ObjectFactory { get; set; }

        public IEcoServiceProvider ServiceProvider { get; set; }

        public ICache Cache { get; set; }

        public IDirtyListService DirtyListService { get; set; }

        public IPersistenceHandler PersistenceHandler { get; set; }

        public IVersionService VersionService { get; set; }

        public IVariableFactoryService VariableFactory { get; set; }

        public IAutoSubscriptionService AutoSubscriptionService { get; set; }

        public IAsyncSupportService AsyncSupportService { get; set; }

        /// <summary>
        /// These three services are checked before hooking because the handlers and queries read
        /// Cache, and the queries use the other two.
        /// </summary>
        protected override void DoActivate()
        {
            EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
            EnsurePropertySet(Cache, "Cache");
            EnsurePropertySet(VariableFactory, "VariableFactory");
            m_SubscribedCache = Cache;
            m_SubscribedCache.LocatorAdded += HandleLocatorAdded;
            m_SubscribedCache.DirtyChanged += HandleDirtyChanged;
        }

        protected override void DoDeactivate()
        {
            if (m_SubscribedCache != null)
            {
                m_SubscribedCache.LocatorAdded -= HandleLocatorAdded;
                m_SubscribedCache.DirtyChanged -= HandleDirtyChanged;
                m_SubscribedCache = null;
            }
            // With the record cleared, the first AllInstances after reactivation fetches each
            // persistent extent again.
            lock (m_FetchedExtents)
                m_FetchedExtents.Clear();
        }

        protected override void DoDeserialize(Stream source, BinaryReader reader)
        {
            // Deserializing only re-runs DoActivate, so the cache events are hooked again; the
            // fetched-extent record is not rebuilt here.
            DoActivate();
        }

        /// <summary>
        /// A fetched object joins the extent when its locator is made; a new object only when it
        /// is created (its locator starts as not existing).
        /// </summary>
        private void HandleLocatorAdded(object sender, LocatorEventArgs e)
        {
            // A locator made for an object already marked deleted is not announced as added.
            if (Cache.GetExistenceState(e.Locator) != ExistenceState.Deleted)
                Send(m_AddedPublishers, e.Locator);
        }

        /// <summary>
        /// Creation and deletion change the dirty state: a deleted object has left the extent, a
        /// created one has joined it.
        /// </summary>
        private void HandleDirtyChanged(object sender, LocatorEventArgs e)
        {
            // Any other change of the dirty state, such as editing an existing object, sends
            // nothing.
            ExistenceState existence = Cache.GetExistenceState(e.Locator);
            if (existence == ExistenceState.Deleted)
                Send(m_RemovedPublishers, e.Locator);
            else if (existence == ExistenceState.Created)
                Send(m_AddedPublishers, e.Locator);
        }

        /// <summary>
        /// Tells the subscribers of the class of the object and of its superclasses.
        /// </summary>
        private void Send(Dictionary<IClass, Publisher> publishers, Locator locator)
        {
            // Publishers are gathered under the lock and sent to after it is released, so
            // subscriber code never runs while the table is locked.
            List<Publisher> targets = new List<Publisher>();
            lock (publishers)
            {
                // With no subscriptions at all, the class of the locator is not even looked up.
                if (publishers.Count == 0)
                    return;
                // For an object of class B whose superclass is A, the publisher of B and then that
                // of A are sent to, each once and only if it exists.
                for (IClass c = Cache.GetUmlClass(locator); c != null; c = c.SuperClass)
                {
                    Publisher publisher;
                    if (publishers.TryGetValue(c, out publisher))
                        targets.Add(publisher);
                }
            }
            foreach (Publisher publisher in targets)
                publisher.Send(this, EventArgs.Empty);
        }

        private void Subscribe(Dictionary<IClass, Publisher> publishers, ISubscriber subscriber, IClass c)
        {
            // A null subscriber is ignored, so callers may pass the active subscriber without
            // checking it. A null class throws only when there is a subscriber.
            if (subscriber == null)
                return;
            if (c == null)
                throw new ArgumentNullException("c");
            Publisher publisher;
            lock (publishers)
            {
                if (!publishers.TryGetValue(c, out publisher))
                {
                    publisher = new Publisher();
                    publishers[c] = publisher;
                }
            }
            // Added outside the lock; all subscriptions for one class share the single publisher
            // held in the table.
            publisher.AddSubscription(subscriber);
        }

        private IClass ClassOf(Type t)
        {
            if (t == null)
                throw new ArgumentNullException("t");
            // Both ClassOf overloads throw ArgumentException for a type or name the type system
            // does not know as a class; a name of a classifier that is not a class fails too.
            IClass c = TypeSystem.GetClassByType(t);
            if (c == null)
                throw new ArgumentException(t.FullName + " is not a class of the model", "t");
            return c;
        }

        private IClass ClassOf(string className)
        {
            IClass c = TypeSystem.GetClassifierByName(className) as IClass;
            if (c == null)
                throw new ArgumentException(className + " is not a class of the model", "className");
            return c;
        }

        private void AutoSubscribe(IClass c)
        {
            // Only a reader inside an active auto subscription context is subscribed, to both
            // tables, so what it read is signalled when the extent gains or loses an object.
            ISubscriber subscriber = AutoSubscriptionService == null ? null : AutoSubscriptionService.ActiveSubscriber;
            if (subscriber != null)
            {
                Subscribe(m_AddedPublishers, subscriber, c);
                Subscribe(m_RemovedPublishers, subscriber, c);
            }
        }

        private bool IsPersistent(IClass c)
        {
            // A fetch is needed only when the space has a persistent handler and the class itself
            // is persistent; otherwise the cache is the whole extent.
            return PersistenceHandler != null && PersistenceHandler.IsPersistent && c.Persistent;
        }

        /// <summary>
        /// Fetches the ids of the extent from the database once per activation.
        /// </summary>
        private void EnsureExtentFetched(IClass c)
        {
            if (!IsPersistent(c))
                return;
            lock (m_FetchedExtents)
            {
                if (m_FetchedExtents.Contains(c))
                    return;
            }
            // The returned locators are not kept; AllLoadedInstances reads the objects from the
            // cache afterwards.
            PersistenceHandler.GetAllWithCondition(new AllInstancesCondition(c.InternalIndex), -1, 0);
            Cache.SetExtentCurrent(c);
            lock (m_FetchedExtents)
            {
                m_FetchedExtents.Add(c);
                // IsA(c) holds for c and every class derived from it, so after AllInstances(Base)
                // IsAllKnownFetched(Derived) is true too.
                foreach (IClass other in TypeSystem.AllClasses)
                    if (other.IsA(c))
                        m_FetchedExtents.Add(other);
            }
        }

        public IObjectList AllInstances(IClass c)
        {
            if (c == null)
                throw new ArgumentNullException("c");
            EnsureActive();
            EnsureExtentFetched(c);
            return AllLoadedInstances(c);
        }

        public IObjectList AllInstances(Type t)
        {
            return AllInstances(ClassOf(t));
        }

        public IObjectList AllInstances(string className)
        {
            return AllInstances(ClassOf(className));
        }

        public IEcoList<T> AllInstances<T>() where T : class, IEcoObject
        {
            // The typed list wraps the object list and does not copy it.
            return new ObjectListAsEcoList<T>(AllInstances(typeof(T)));
        }

        public IObjectList AllLoadedInstances(IClass c)
        {
            if (c == null)
                throw new ArgumentNullException("c");
            EnsureActive();
            AutoSubscribe(c);
            // Each cached locator of class c or a subclass becomes an element, unless it is
            // deleted or its id has a timestamp other than the current version.
            IObjectList result = VariableFactory.CreateTypedObjectList(c, false);
            // The loop runs over a copy, so locators added to the cache while objects are made are
            // not enumerated and cannot disturb it.
            foreach (Locator locator in new List<Locator>(Cache.GetAllLocators()))
            {
                if (!Cache.GetUmlClass(locator).IsA(c))
                    continue;
                if (Cache.GetExistenceState(locator) == ExistenceState.Deleted)
                    continue;
                ObjectId id = Cache.GetIdByLocator(locator);
                // A null id is kept; an id stamped with another version is left out, so older
                // versions held in the cache do not appear.
                if (id != null && id.Timestamp != VersionConst.CurrentVersion)
                    continue;
                result.Add(ObjectRepresentationProvider.IObjectForLocator(locator));
            }
            return result;
        }

        public IObjectList AllLoadedInstances(Type t)
        {
            return AllLoadedInstances(ClassOf(t));
        }

        public IObjectList AllLoadedInstances(string className)
        {
            return AllLoadedInstances(ClassOf(className));
        }

        public IEcoList<T> AllLoadedInstances<T>() where T : class, IEcoObject
        {
            return new ObjectListAsEcoList<T>(AllLoadedInstances(typeof(T)));
        }

        public void SubscribeToObjectAdded(ISubscriber subscriber, IClass c)
        {
            Subscribe(m_AddedPublishers, subscriber, c);
        }

        public void SubscribeToObjectAdded(ISubscriber subscriber, Type t)
        {
            Subscribe(m_AddedPublishers, subscriber, ClassOf(t));
        }

        public void SubscribeToObjectAdded(ISubscriber subscriber, string className)
        {
            Subscribe(m_AddedPublishers, subscriber, ClassOf(className));
        }

        public void SubscribeToObjectRemoved(ISubscriber subscriber, IClass c)
        {
            Subscribe(m_RemovedPublishers, subscriber, c);
        }

        public void SubscribeToObjectRemoved(ISubscriber subscriber, Type t)
        {
            Subscribe(m_RemovedPublishers, subscriber, ClassOf(t));
        }

        public void SubscribeToObjectRemoved(ISubscriber subscriber, string className)
        {
            Subscribe(m_RemovedPublishers, subscriber, ClassOf(className));
        }

        /// <summary>
        /// Forgets that the extent was fetched and invalidates the saved members of its loaded
        /// objects without unsaved changes, so they are fetched again when used.
        /// </summary>
        public void Unload(IClass c)
        {
            if (c == null)
                throw new ArgumentNullException("c");
            EnsureActive();
            if (!IsPersistent(c))
                return;
            // Forgets c and every subclass, matching how EnsureExtentFetched marked them.
            lock (m_FetchedExtents)
                m_FetchedExtents.RemoveWhere(x => x.IsA(c));
            List<Locator> toInvalidate = new List<Locator>();
            // Dirty objects are skipped, so their unsaved changes survive the invalidation.
            foreach (Locator locator in Cache.GetAllLocators())
                if (Cache.GetUmlClass(locator).IsA(c) && !Cache.IsDirty(locator))
                    toInvalidate.Add(locator);
            PersistenceHandler.SuspectExternalUpdateInvalidate(toInvalidate);
        }

        /// <summary>
        /// The objects of the class that existed at the version.
        /// </summary>
        public IObjectList AllInstancesAtTime(IClass c, int version)
        {
            if (c == null)
                throw new ArgumentNullException("c");
            EnsureActive();
            // The current version is answered like AllInstances, with fetching and auto
            // subscription; any other version skips both and asks the persistence handler each
            // time.
            if (version == VersionConst.CurrentVersion)
                return AllInstances(c);
            if (!IsPersistent(c))
                throw new InvalidOperationException("Versions need a persistent EcoSpace");
            IObjectList result = VariableFactory.CreateTypedObjectList(c, false);
            // The result is a new list built from the handler's answer; it is not recorded in
            // m_FetchedExtents and subscribes no one.
            foreach (Locator locator in PersistenceHandler.GetAllWithCondition(new AllInstancesCondition(c.InternalIndex, version), -1, 0))
                result.Add(ObjectRepresentationProvider.IObjectForLocator(locator));
            return result;
        }

        public bool IsAllKnownFetched(IClass c)
        {
            if (c == null)
                throw new ArgumentNullException("c");
            // A class that is not persistent counts as fully known, as the cache holds its whole
            // extent.
            if (!IsPersistent(c))
                return true;
            lock (m_FetchedExtents)
                return m_FetchedExtents.Contains(c);
        }

        public override void CleanForFree()
        {
            // Unhooks the cache and clears the fetched record first, then drops the publishers and
            // every injected service.
            DoDeactivate();
            lock (m_AddedPublishers)
                m_AddedPublishers.Clear();
            lock (m_RemovedPublishers)
                m_RemovedPublishers.Clear();
            ObjectRepresentationProvider = null;
            ObjectFactory = null;
            ServiceProvider = null;
            Cache = null;
            DirtyListService = null;
            PersistenceHandler = null;
            VersionService = null;
            VariableFactory = null;
            AutoSubscriptionService = null;
            AsyncSupportService = null;
            base.CleanForFree();
        }

        /// <summary>
        /// A typed view of an object list; the objects are the AsObject of the list's elements.
        /// </summary>
        private sealed class ObjectListAsEcoList<T> : IEcoList<T> where T : class
        {
            /// <summary>
            /// All reads and writes go to the wrapped list, so a change through the typed view
            /// shows in AsIObjectList.
            /// </summary>
            private readonly IObjectList m_List;

            public ObjectListAsEcoList(IObjectList list)
            {
                m_List = list;
            }

            public IObjectList AsIObjectList
            {
                get { return m_List; }
            }

            /// <summary>
            /// Null, and any item that is not an IEcoObject, maps to null.
            /// </summary>
            private static IObject AsIObject(T item)
            {
                IEcoObject ecoObject = item as IEcoObject;
                return ecoObject == null ? null : ecoObject.AsIObject();
            }

            public T this[int index]
            {
                // An element whose AsObject is not a T reads as null.
                get { return m_List[index].AsObject as T; }
                // Stores the object instance behind the item's IObject, or null for a null item.
                set { m_List[index] = AsIObject(value) == null ? null : AsIObject(value).ObjectInstance; }
            }

            public int Count
            {
                get { return m_List.Count; }
            }

            public bool IsReadOnly
            {
                get { return m_List.ReadOnly; }
            }

            public int IndexOf(T item)
            {
                return m_List.IndexOf(AsIObject(item));
            }

            public void Insert(int index, T item)
            {
                m_List.Insert(index, AsIObject(item));
            }

            public void RemoveAt(int index)
            {
                m_List.RemoveAt(index);
            }

            public void Add(T item)
            {
                m_List.Add(AsIObject(item));
            }

            public void Clear()
            {
                m_List.Clear();
            }

            public bool Contains(T item)
            {
                return m_List.Contains(AsIObject(item));
            }

            public void CopyTo(T[] array, int arrayIndex)
            {
                // Copying n elements needs arrayIndex + n to fit in the array, else the array
                // index throws IndexOutOfRangeException.
                for (int i = 0; i < m_List.Count; i++)
                    array[arrayIndex + i] = this[i];
            }

            public bool Remove(T item)
            {
                IObject obj = AsIObject(item);
                // Contains is checked first so the result tells whether anything was removed.
                if (!m_List.Contains(obj))
                    return false;
                m_List.Remove(obj);
                return true;
            }

            public IEnumerator<T> GetEnumerator()
            {
                // Index based: Count is read at each step, and a change to the list during the
                // loop is not detected.
                for (int i = 0; i < m_List.Count; i++)
                    yield return this[i];
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
