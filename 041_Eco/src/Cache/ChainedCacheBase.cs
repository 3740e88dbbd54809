/*
 * Forwards every ICache member, whether a query, a setter or an event subscription, to NextCache.
 * This lets the class sit in a chain of caches where subclasses override only what they filter or
 * observe and call the base member to pass the rest along. NextCache must be set before any member
 * is used, because each member dereferences it without a check. Apart from that reference, the
 * class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Cache
{
    /// <summary>
    /// A cache that passes every call on to <see cref="NextCache"/>. Subclasses override the
    /// members they filter or observe and call the base member to pass the call on.
    /// </summary>
    public class ChainedCacheBase : ICache
    {
        /// <summary>
        /// This is the one link to the next cache. It can be replaced through the setter, and every
        /// later call then goes to the new cache.
        /// </summary>
        private ICache m_NextCache;

        /// <summary>
        /// The cache the calls are passed to.
        /// </summary>
        public ICache NextCache
        {
            get { return m_NextCache; }
            set { m_NextCache = value; }
        }

        public virtual bool Contains(Locator locator)
        {
            return NextCache.Contains(locator);
        }

        public virtual bool IsPersistent(Locator locator)
        {
            return NextCache.IsPersistent(locator);
        }

        public virtual bool IsDirty(Locator locator)
        {
            return NextCache.IsDirty(locator);
        }

        public virtual ObjectId GetIdByLocator(Locator locator)
        {
            return NextCache.GetIdByLocator(locator);
        }

        public virtual Locator GetLocatorById(ObjectId id)
        {
            return NextCache.GetLocatorById(id);
        }

        /// <summary>
        /// Unlike GetLocatorById, this can make the next cache create a locator for an unknown id.
        /// A subclass that tracks locators should override both members.
        /// </summary>
        public virtual Locator GetEnsuredLocatorById(ObjectId id)
        {
            return NextCache.GetEnsuredLocatorById(id);
        }

        public virtual IEnumerable<Locator> GetAllLocators()
        {
            return NextCache.GetAllLocators();
        }

        public virtual IClass GetUmlClass(Locator locator)
        {
            return NextCache.GetUmlClass(locator);
        }

        public virtual ExistenceState GetExistenceState(Locator locator)
        {
            return NextCache.GetExistenceState(locator);
        }

        /// <summary>
        /// A subclass that watches state changes overrides this and the other setters, then calls
        /// the base member so the change still reaches the next cache.
        /// </summary>
        public virtual void SetExistenceState(Locator locator, ExistenceState state)
        {
            NextCache.SetExistenceState(locator, state);
        }

        public virtual void RemoveLocator(Locator locator)
        {
            NextCache.RemoveLocator(locator);
        }

        public virtual object GetCurrentValue(Locator locator, IStructuralFeature structuralFeature)
        {
            return NextCache.GetCurrentValue(locator, structuralFeature);
        }

        public virtual void SetCurrentValue(Locator locator, IStructuralFeature structuralFeature, object value)
        {
            NextCache.SetCurrentValue(locator, structuralFeature, value);
        }

        public virtual object GetFetchedValue(Locator locator, IStructuralFeature structuralFeature)
        {
            return NextCache.GetFetchedValue(locator, structuralFeature);
        }

        public virtual PersistenceState GetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature)
        {
            return NextCache.GetMemberPersistenceState(locator, structuralFeature);
        }

        public virtual void SetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature, PersistenceState state)
        {
            NextCache.SetMemberPersistenceState(locator, structuralFeature, state);
        }

        public virtual void SetExtentCurrent(IClass umlClass)
        {
            NextCache.SetExtentCurrent(umlClass);
        }

        /// <summary>
        /// Ids are replaced in the next cache. A subclass that keeps ids of its own must override
        /// this to update them as well.
        /// </summary>
        public virtual void ApplyTranslationList(IdTranslationList translationList)
        {
            NextCache.ApplyTranslationList(translationList);
        }

        /// <summary>
        /// Handlers are attached to the next cache and not stored here. A subscription made before
        /// NextCache is replaced stays on the cache that was next at the time.
        /// </summary>
        public virtual event EventHandler<LocatorEventArgs> DirtyChanged
        {
            add { NextCache.DirtyChanged += value; }
            remove { NextCache.DirtyChanged -= value; }
        }

        /// <summary>
        /// This event works the same way: handlers are held by the next cache, so a subclass that
        /// wants to see or filter additions must override both accessors.
        /// </summary>
        public virtual event EventHandler<LocatorEventArgs> LocatorAdded
        {
            add { NextCache.LocatorAdded += value; }
            remove { NextCache.LocatorAdded -= value; }
        }
    }
}
