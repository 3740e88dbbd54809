using System;
using System.Collections.Generic;
using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Cache
{
    /// <summary>
    /// The store of object data of an EcoSpace, addressed by <see cref="Locator"/>. For every
    /// object it keeps the id, the class and the existence state, and for every member the
    /// current value, the value last fetched from storage and the persistence state of the
    /// value. Caches can be chained: a cache may filter or observe the calls and pass them on to
    /// the next one.
    /// </summary>
    public interface ICache
    {
        /// <summary>
        /// True when the locator belongs to an object held by this cache.
        /// </summary>
        bool Contains(Locator locator);

        /// <summary>
        /// True when the object is kept in persistent storage (it may still be unsaved).
        /// </summary>
        bool IsPersistent(Locator locator);

        /// <summary>
        /// True when the object or one of its members has changes that are not saved.
        /// </summary>
        bool IsDirty(Locator locator);

        ObjectId GetIdByLocator(Locator locator);

        /// <summary>
        /// The locator of the object with the id, or null when the cache does not hold it.
        /// </summary>
        Locator GetLocatorById(ObjectId id);

        /// <summary>
        /// The locator of the object with the id; an unknown id gets a new locator whose values
        /// are all invalid.
        /// </summary>
        Locator GetEnsuredLocatorById(ObjectId id);

        /// <summary>
        /// Every object held by the cache.
        /// </summary>
        IEnumerable<Locator> GetAllLocators();

        IClass GetUmlClass(Locator locator);

        ExistenceState GetExistenceState(Locator locator);

        /// <summary>
        /// Created for a new object, Deleted when it is deleted, Existing once it is in storage.
        /// </summary>
        void SetExistenceState(Locator locator, ExistenceState state);

        /// <summary>
        /// Drops the object from the cache, as when a deleted object has been removed from storage.
        /// </summary>
        void RemoveLocator(Locator locator);

        /// <summary>
        /// Value of the member as the program sees it. Single links hold the Locator of the
        /// object linked to, or null.
        /// </summary>
        object GetCurrentValue(Locator locator, IStructuralFeature structuralFeature);

        void SetCurrentValue(Locator locator, IStructuralFeature structuralFeature, object value);

        /// <summary>
        /// Value of the member as last fetched from storage, which is what the current value
        /// is saved against.
        /// </summary>
        object GetFetchedValue(Locator locator, IStructuralFeature structuralFeature);

        PersistenceState GetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature);

        void SetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature, PersistenceState state);

        /// <summary>
        /// Marks the extent of the class, the list of all its objects, as current.
        /// </summary>
        void SetExtentCurrent(IClass umlClass);

        /// <summary>
        /// Replaces object ids, as given by storage when new objects are saved.
        /// </summary>
        void ApplyTranslationList(IdTranslationList translationList);

        /// <summary>
        /// Raised when an object becomes dirty or clean, and when its existence state changes.
        /// </summary>
        event EventHandler<LocatorEventArgs> DirtyChanged;

        /// <summary>
        /// Raised when the cache starts holding another object, as when fetched data brings in
        /// objects it did not know.
        /// </summary>
        event EventHandler<LocatorEventArgs> LocatorAdded;
    }
}
