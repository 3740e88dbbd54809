using System;
using Eco.Collections;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Framework
{
    /// <summary>
    /// Keeps track of changes made locally, merges in changes from others and 
    /// notifies the appropriate handlers. 
    /// </summary>
    public interface IChangeHandler
    {
        /// <summary>Returns an array of the changes detected</summary>
        IChange[] GetChanges();
        /// <summary>Applies all changes</summary>
        void ApplyAll();
        /// <summary>Adds a changed member to the handler</summary>
        void AddMemberChanged(Eco.Cache.Locator locator, IStructuralFeature feature);
        /// <summary>adds an object that has been created to the change handler</summary>
        void AddObjectCreated(ObjectId obj);
        /// <summary>adds an object that has been deleted to the change handler</summary>
        void AddObjectDeleted(Locator locator);
        /// <summary>adds a link conflict to the change handler</summary>
        void AddLinkConflict(Locator locator, IAssociationEnd end, Locator newValue);
        /// <summary>adds the whole system as changed</summary>
        void AddAllChanged();
        /// <summary>The version that the changes are registered at</summary>
        SyncVersion ChangesCurrentTo { get; set; }

        /// <summary>
        /// Marks a sync version so that its changes are left out when changes are merged from
        /// others.
        /// </summary>
        void IgnoreVersion(SyncVersion version);
        /// <summary>
        /// The versions recorded through IgnoreVersion.
        /// </summary>
        SyncVersion[] IgnoreVersions { get; }

        /// <summary>
        /// The latest time a server restart was detected, which may require the whole system to be
        /// treated as changed.
        /// </summary>
        DateTime LatestServerRestartDiscovered { get; }
    }
}
