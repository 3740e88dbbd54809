/*
 * Declares how changes are recorded and replayed: callers add member changes, created and deleted
 * objects, link conflicts or an all-changed marker, read them back through GetChanges, and track
 * the sync version changes are current to and the versions to ignore.
 */
using Eco.UmlRt;
using Eco.Persistence;
using Eco.Services;

namespace Eco.Framework
{
  public interface IChangeHandler
  {
    Eco.Services.IChange[] GetChanges();
    /// <summary>
    /// Performs all streamed series of changes
    /// </summary>
    void ApplyAll();

    void AddMemberChanged(Eco.Cache.Locator locator, Eco.UmlRt.IStructuralFeature feature);
    void AddObjectCreated(Eco.DataRepresentation.ObjectId obj);
    void AddObjectDeleted(Eco.Cache.Locator locator);
    void AddLinkConflict(Eco.Cache.Locator locator, Eco.UmlRt.IAssociationEnd end, Eco.Cache.Locator newValue);
    void AddAllChanged();
    SyncVersion ChangesCurrentTo { get; set;}
    void IgnoreVersion(SyncVersion version);
    SyncVersion[] IgnoreVersions { get;}
  };
}
