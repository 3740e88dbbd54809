/*
 * Tracks which objects the cache reports as dirty, but evaluates that lazily. A DirtyChanged event
 * only records the locator in m_UnsureLocators and notifies subscribers once. The real dirty check
 * runs in EnsureDirtyObjects, which is called by the queries and by context switches. It updates
 * both the global dirty list and the list of the current context. Context lists are keyed by Guid
 * and nest like a stack through _memoryOfOld, so leaving a context makes the previous one current
 * again. DoActivate must have run before events arrive, and most members lock on the instance.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using Eco.Cache;
using Eco.Framework;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Handles;
using System.Linq;
using Eco.Services;

#endregion

namespace Eco.Services.Impl
{
    public sealed class DirtyListServiceImpl : EcoSpacePart, IDirtyListService, IDirtyListForContextService
    {
        #region Properties (4)

        public IObjectRepresentationProvider ObjectRepresentationProvider
        {
            get => m_ObjectRepresentationProvider;
            set => m_ObjectRepresentationProvider = value;
        }

        public ICache Cache
        {
            get => m_Cache;
            set => m_Cache = value;
        }

        public IVariableFactoryService VariableFactoryService
        {
            get => m_VariableFactoryService;
            set => m_VariableFactoryService = value;
        }

        public IObjectList DirtyObjects
        {
            get
            {
                // The list is created on first read, after checking that the part is active.
                if (m_DirtyObjects == null)
                {
                    EnsureActive();
                    EnsureDirtyObjectsList();
                }
                return m_DirtyObjects;
            }
        }

        #endregion Properties

        #region Methods (14)

        // Internal Methods (5)

        internal void TryAddToContextDirty(IObjectInstance obj)
        {
            lock (this)
            {
                // Only the current context's list receives the object, without duplicates. When
                // the current Guid has no list, for example Guid.Empty before any EnterContext,
                // nothing is added.
                if (_contextDirtyList.ContainsKey(_contextDirtyListCurrent))
                {
                    if (!_contextDirtyList[_contextDirtyListCurrent].Contains(obj))
                        _contextDirtyList[_contextDirtyListCurrent].Add(obj);
                }
            }
        }

        internal void TryRemoveToContextDirty(IObjectInstance obj)
        {
            lock (this)
            {
                // The object is removed from every context list, not just the current one, because
                // it is no longer dirty anywhere.
                foreach (var list in _contextDirtyList.Values)
                {
                    if (list.Contains(obj))
                        list.Remove(obj);
                }
            }
        }

        // Private Methods (6)

        private void EnsureDirtyObjectsList()
        {
            lock (this)
            {
                if (m_DirtyObjects == null)
                {
                    // Both Active and ActivatedByContainer count as active here.
                    if (State != EcoSpacePartState.Active && State != EcoSpacePartState.ActivatedByContainer)
                        throw new InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sNotActive(FriendlyName()));

                    m_DirtyObjects = VariableFactoryService.CreateUntypedObjectList(false);
                    if (m_DirtyObjects == null)
                        throw new InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sPropertyNull("m_DirtyObjects"));
                    // With RemoveDeletedObjects off, deleted objects are not dropped from the list
                    // automatically.
                    m_DirtyObjects.RemoveDeletedObjects = false;
                }
            }
        }

        private void EnsureDirtyObjects()
        {
            lock (this)
            {
                // With no pending locators the lists are already up to date, so the method returns
                // early.
                if (m_UnsureLocators == null || m_UnsureLocators.Count == 0)
                    return;
                List<IObjectInstance> toBeRemoved = new List<IObjectInstance>();
                List<IObjectInstance> toBeAdded = new List<IObjectInstance>();
                foreach (Locator locator in m_UnsureLocators.Keys)
                {
                    IObjectInstance ecoObj = ObjectRepresentationProvider.IObjectForLocator(locator);
                    // Each pending locator is checked against the cache's present state. For
                    // example, a locator that became dirty and was then saved before this call
                    // reads as clean here, and it is removed if it was listed.
                    if (m_Cache.IsDirty(locator))
                    {
                        if (!DirtyObjects.Contains(ecoObj))
                            toBeAdded.Add(ecoObj);
                        TryAddToContextDirty(ecoObj);
                    }
                    else
                    {
                        if (DirtyObjects.Contains(ecoObj))
                            toBeRemoved.Add(ecoObj);
                        TryRemoveToContextDirty(ecoObj);
                    }
                }
                foreach (IObjectInstance ecoObj in toBeRemoved)
                    DirtyObjects.Remove(ecoObj);
                foreach (IObjectInstance ecoObj in toBeAdded)
                    DirtyObjects.Add(ecoObj);
                // Resets the pending set once every recorded locator has been evaluated.
                m_UnsureLocators = new Dictionary<Locator, Locator>();
            }
        }

        private void HandleDirtyChange(object sender, LocatorEventArgs args)
        {
            lock (this)
            {
                if (args == null)
                    throw new ArgumentNullException("args");
                EnsureActive();
                Locator locator = args.Locator;
                // Only the first change for a locator between two evaluations is recorded and
                // published. An object that turns dirty, clean and dirty again before a query
                // sends one notification.
                if (!m_UnsureLocators.ContainsKey(locator))
                {
                    m_UnsureLocators[locator] = locator;
                    m_DirtyChangedPublisher.Send(this, new ElementChangedEventArgs(ObjectRepresentationProvider.IObjectForLocator(locator)));
                }
            }
        }

        private void RemoveDirtiesThatHasBecomeClean(IObjectList iObjectList)
        {
            lock (this)
            {
                // Iterating from the end lets RemoveAt run without shifting entries that have not
                // been visited yet.
                for (int i = iObjectList.Count - 1; i >= 0; i--)
                {
                    var item = iObjectList[i];
                    if (item != null)
                    {
                        // Null entries are left in place. Other entries are removed when the
                        // object's own state service reports it as not dirty.
                        if (!item.GetStateService().IsDirty(item))
                            iObjectList.RemoveAt(i);
                    }
                }
            }
        }

        protected override void DoActivate()
        {
            // The three services must be set before activation. The cache and provider are used by
            // the event handler, and the factory creates the lists.
            EnsurePropertySet(Cache, "Cache");
            EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
            EnsurePropertySet(VariableFactoryService, "VariableFactoryService");

            m_DirtyChangedPublisher = new Publisher();
            m_UnsureLocators = new Dictionary<Locator, Locator>();
            // The handler is attached after the publisher and the pending dictionary exist,
            // because it uses both.
            Cache.DirtyChanged += HandleDirtyChange;
        }

        protected override void DoDeactivate()
        {
            // The dirty list is discarded and rebuilt lazily on the next read after reactivation.
            // Detaching the handler stops further pending entries.
            m_DirtyObjects = null;
            m_DirtyChangedPublisher = null;
            m_UnsureLocators = null;
            Cache.DirtyChanged -= HandleDirtyChange;
        }

        protected override void DoDeserialize(Stream source, BinaryReader reader)
        {
            lock (this)
            {
                // After DoActivate, every locator in the cache is scanned and the dirty ones are
                // added directly, without going through the pending set.
                DoActivate();
                foreach (Locator locator in Cache.GetAllLocators())
                    if (Cache.IsDirty(locator))
                    {
                        EnsureDirtyObjectsList();
                        DirtyObjects.Add(ObjectRepresentationProvider.IObjectForLocator(locator));
                    }
            }
        }

        // Public Methods (5)

        IObjectList IDirtyListService.AllDirtyObjects()
        {
            lock (this)
            {
                EnsureActive();
                EnsureDirtyObjects();
                // Callers get a clone, so changing it does not affect the service's own list.
                return DirtyObjects.CloneValue(true) as IObjectList;
            }
        }

        bool IDirtyListService.HasDirtyObjects()
        {
            lock (this)
            {
                EnsureActive();
                EnsureDirtyObjects();
                return DirtyObjects.Count > 0;
            }
        }

        void IDirtyListService.Subscribe(ISubscriber subscriber)
        {
            EnsureActive();
            m_DirtyChangedPublisher.AddSubscription(subscriber);
        }

        public event EventHandler DirtyListChanged
        {
            // Adding a handler needs the publisher that DoActivate creates. Removing one is
            // tolerated after deactivation, when the publisher is null.
            add { m_DirtyChangedPublisher.Event += value; }
            remove
            {
                if (m_DirtyChangedPublisher != null)
                    m_DirtyChangedPublisher.Event -= value;
            }
        }


        #endregion Methods

        private IObjectRepresentationProvider m_ObjectRepresentationProvider;
        private ICache m_Cache;
        private IVariableFactoryService m_VariableFactoryService;
        private IObjectList m_DirtyObjects;

        /// <summary>
        /// Here we don't know whether an object is dirty or not. Sometimes when creating an object we are limited
        /// to doing it outside a cache operation. In these cases, it's faster to just remember the change, and determine
        /// it's dirtyness when that effort is required
        /// </summary>
        private Dictionary<Locator, Locator> m_UnsureLocators;

        // This list is weakly typed - the interface IObjectList was chosen to provide to better functionality and compatibility with DataBinding
        // IList<> would have probably been a better solution, but since asObject calls are just considered cast and result in copies which cause
        // potential confusion among users. A more lightweight object than IObjectList with the same type-dynamic functionality might be feasible

        private Publisher m_DirtyChangedPublisher;


        // here we're trying to keep track of the dirty objects that figures in the current context;
        Dictionary<Guid, IObjectList> _contextDirtyList = new Dictionary<Guid, IObjectList>();
        /// <summary>
        /// Guid.Empty means that no context is current.
        /// </summary>
        Guid _contextDirtyListCurrent;
        List<Guid> _memoryOfOld = new List<Guid>();

        public void EnterContext(Guid guid)
        {
            lock (this)
            {
                // Entering the context that is already current does nothing, so it is never saved
                // twice.
                if (_contextDirtyListCurrent != guid)
                {
                    // Pending changes are evaluated before switching, so they are credited to the
                    // context that was current when they happened.
                    EnsureDirtyObjects();
                    if (!_contextDirtyList.ContainsKey(guid))
                    {
                        var iObjectList = VariableFactoryService.CreateUntypedObjectList(false);
                        iObjectList.RemoveDeletedObjects = false;
                        _contextDirtyList.Add(guid, iObjectList);
                    }
                    // For example, entering A and then B leaves B current and _memoryOfOld as [A].
                    // Leaving B makes A current again.
                    if (_contextDirtyListCurrent != Guid.Empty)
                        _memoryOfOld.Insert(0, _contextDirtyListCurrent);
                    _contextDirtyListCurrent = guid;
                }
            }
        }
        public void LeaveContext(Guid guid)
        {
            lock (this)
            {
                // Leaving a context that is not the current one is ignored.
                if (_contextDirtyListCurrent == guid)
                {
                    EnsureDirtyObjects();
                    if (_memoryOfOld.Count > 0)
                    {
                        _contextDirtyListCurrent = _memoryOfOld[0];
                        _memoryOfOld.RemoveAt(0);
                    }
                    else
                        _contextDirtyListCurrent = Guid.Empty;
                }
            }
        }

        public Guid GetCurrentContext() { return _contextDirtyListCurrent; }

        public void ForgetAboutContext(Guid guid)
        {
            lock (this)
            {
                // The list and every saved occurrence of the Guid are removed. The current Guid
                // itself is unchanged, so while it stays current TryAddToContextDirty finds no
                // list and adds nothing.
                if (_contextDirtyList.ContainsKey(guid))
                {
                    _contextDirtyList.Remove(guid);
                    while (_memoryOfOld.Contains(guid))
                        _memoryOfOld.Remove(guid);
                }
            }
        }

        public IObjectList GetContextDirtyList(Guid guid)
        {
            lock (this)
            {
                EnsureDirtyObjects();
                if (_contextDirtyList.ContainsKey(guid))
                {
                    // Objects that have become clean are pruned before the live list is returned.
                    // An unknown Guid returns null.
                    RemoveDirtiesThatHasBecomeClean(_contextDirtyList[guid]);
                    return _contextDirtyList[guid];
                }
                return null;
            }
        }

        public override void CleanForFree()
        {
            Cache = null;
            ObjectRepresentationProvider = null;
            VariableFactoryService = null;
        }

    }
}
