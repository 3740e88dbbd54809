using System;
using System.Collections.Generic;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.UmlRt;

namespace Eco.Framework
{
    /// <summary>
    /// Moves object data between the cache of an EcoSpace and its persistent storage: fetches
    /// members and links of objects, finds objects by condition, saves changed objects and keeps
    /// up with changes that others made. Objects are addressed by <see cref="Locator"/>.
    /// Handlers can be chained, each passing the calls it does not handle to the next.
    /// </summary>
    public interface IPersistenceHandler
    {
        /// <summary>
        /// Fetches the given association end for all the objects, together with the objects
        /// at its other end; returns the locators of those objects.
        /// </summary>
        ICollection<Locator> FetchLinksWithObjects(ICollection<Locator> objects, IAssociationEnd assocEnd);

        /// <summary>
        /// The highest version saved in a versioned storage.
        /// </summary>
        int MaxSavedVersion { get; }

        DateTime TimeForVersion(int version);

        int VersionAtTime(DateTime time);

        /// <summary>
        /// Fetches the members of the objects into the cache.
        /// </summary>
        void Fetch(ICollection<Locator> locators, IStructuralFeature[] members, FetchStrategy FetchStrategy);

        /// <summary>
        /// The objects that meet the condition; maxAnswers and offset page the result.
        /// </summary>
        ICollection<Locator> GetAllWithCondition(AbstractCondition condition, int maxAnswers, int offset);

        /// <summary>
        /// The data that meets the condition, as a data block rather than as objects.
        /// </summary>
        Datablock GetValueWithCondition(AbstractCondition condition, int maxAnswers, int offset);

        /// <summary>
        /// Saves the changes of the objects.
        /// </summary>
        void UpdateDatabaseWithList(ICollection<Locator> locators);

        /// <summary>
        /// Marks the values of the objects as possibly changed in storage, so that they are
        /// fetched again when used.
        /// </summary>
        void SuspectExternalUpdateInvalidate(ICollection<Locator> locators);

        /// <summary>
        /// False when there is no persistent storage behind the handler.
        /// </summary>
        bool IsPersistent { get; }

        /// <summary>
        /// True when the storage can report the changes others made (see RetrieveChanges).
        /// </summary>
        bool SupportsSync { get; }

        /// <summary>
        /// Reads the changes others made since the last call and invalidates what they changed;
        /// the changes that were not applied come back in ignoredChanges.
        /// </summary>
        void RetrieveChanges(out DBChangeCollection ignoredChanges);

        /// <summary>
        /// Raised after objects have been saved, with the objects that were.
        /// </summary>
        event LocatorArrayEventHandler ObjectsUpdated;

        /// <summary>
        /// Raised with each fetched data block before it is applied to the cache.
        /// </summary>
        event EventHandler<PreviewFetchedDataBlockArgs> OnPreviewFetchedDataBlock;
    }
}
