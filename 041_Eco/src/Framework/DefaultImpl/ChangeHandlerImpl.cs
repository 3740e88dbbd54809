/*
 * Keeps a queue of changes that synchronization reports from other EcoSpaces, and applies them to
 * the cache by marking members Invalid so they are fetched again. Each Add method wraps a report
 * in a Change. The Change decides at creation whether it collides with unsaved local edits, and if
 * so it starts Undecided. ApplyAll applies every change whose Action is decided and drops the
 * applied ones, while undecided changes stay queued until a caller sets their Action. The current
 * version and the ignored versions are written by Serialize and read back by DoDeserialize in the
 * same field order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Framework.DefaultImpl
{
    /// <summary>
    /// Collects the changes other EcoSpaces made to the database (reported by synchronization)
    /// until they are applied. Applying a change invalidates the changed members in the cache so
    /// they are fetched again; a member with an unsaved change of its own is a direct conflict and
    /// is only invalidated when the change's Action is Discard or Reread.
    /// </summary>
    public class ChangeHandlerImpl : EcoSpacePartWithTypeSystem, IChangeHandler
    {
        /// <summary>
        /// Every access takes a lock on the list itself. GetChanges hands out a copy, so callers
        /// never enumerate the live list.
        /// </summary>
        private readonly List<Change> m_Changes = new List<Change>();
        /// <summary>
        /// This list is guarded by its own lock, and IgnoreVersions returns a copy.
        /// </summary>
        private readonly List<SyncVersion> m_IgnoreVersions = new List<SyncVersion>();
        /// <summary>
        /// This field is never null, because the setter maps null to SyncVersion.None.
        /// </summary>
        private SyncVersion m_ChangesCurrentTo = SyncVersion.None;
        /// <summary>
        /// It stays at MinValue until AddAllChanged records the local time of a full invalidation.
        /// </summary>
        private DateTime m_LatestServerRestartDiscovered = DateTime.MinValue;

        public ChangeHandlerImpl(IEcoTypeSystem typeSystem) : base(typeSystem)
        {
        }

        public IPersistenceMapper PersistenceMapper { get; set; }

        public IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

        public ICache Cache { get; set; }

        /// <summary>
        /// Cache and ObjectRepresentationProvider are checked here because Change reads the cache
        /// and ChangedElement reads the provider. PersistenceMapper is not checked.
        /// </summary>
        protected override void DoActivate()
        {
            EnsurePropertySet(Cache, "Cache");
            EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
        }

        protected override void DoDeactivate()
        {
            // Pending changes are dropped on deactivation, whether they were applied or not.
            lock (m_Changes)
                m_Changes.Clear();
        }

        public SyncVersion ChangesCurrentTo
        {
            get { return m_ChangesCurrentTo; }
            set { m_ChangesCurrentTo = value ?? SyncVersion.None; }
        }

        public DateTime LatestServerRestartDiscovered
        {
            get { return m_LatestServerRestartDiscovered; }
        }

        /// <summary>
        /// Returns a copy, so callers can enumerate it while versions are being added.
        /// </summary>
        public SyncVersion[] IgnoreVersions
        {
            get
            {
                lock (m_IgnoreVersions)
                    return m_IgnoreVersions.ToArray();
            }
        }

        /// <summary>
        /// Changes of this version (made by this EcoSpace) are not reported back to it.
        /// </summary>
        public void IgnoreVersion(SyncVersion version)
        {
            // A null version is skipped without error.
            if (version == null)
                return;
            lock (m_IgnoreVersions)
                m_IgnoreVersions.Add(version);
        }

        public IChange[] GetChanges()
        {
            lock (m_Changes)
                return m_Changes.ToArray();
        }

        /// <summary>
        /// Works on a snapshot so that Apply runs outside the lock, then removes only applied
        /// changes. A change added during the loop is not in the snapshot and stays queued.
        /// Undecided changes also stay until their Action is set and ApplyAll runs again.
        /// </summary>
        public void ApplyAll()
        {
            foreach (Change change in GetChanges())
                change.Apply();
            lock (m_Changes)
                m_Changes.RemoveAll(c => c.Applied);
        }

        private void Add(Change change)
        {
            lock (m_Changes)
                m_Changes.Add(change);
        }

        public void AddMemberChanged(Locator locator, IStructuralFeature feature)
        {
            Add(new Change(this, ChangeKind.MemberChanged, locator, feature));
        }

        public void AddObjectCreated(ObjectId obj)
        {
            // Uses GetEnsuredLocatorById, so an id the cache did not hold gets a new locator whose
            // values are all invalid.
            Add(new Change(this, ChangeKind.ObjectCreated, Cache.GetEnsuredLocatorById(obj), null));
        }

        public void AddObjectDeleted(Locator locator)
        {
            Add(new Change(this, ChangeKind.ObjectDeleted, locator, null));
        }

        /// <summary>
        /// A LinkConflict is always a direct conflict, so this change starts Undecided.
        /// </summary>
        public void AddLinkConflict(Locator locator, IAssociationEnd end, Locator newValue)
        {
            Add(new Change(this, ChangeKind.LinkConflict, locator, end));
        }

        /// <summary>
        /// Everything may have changed (the server restarted or the changes were too many to
        /// send): applying it invalidates all members of all objects in the cache.
        /// </summary>
        public void AddAllChanged()
        {
            // The time is recorded before the change is queued, so it reflects when the report
            // arrived, not when it is applied.
            m_LatestServerRestartDiscovered = DateTime.Now;
            Add(new Change(this, ChangeKind.All, null, null));
        }

        private void Invalidate(Locator locator, IStructuralFeature feature, bool discardOwnChanges)
        {
            // Example: with discardOwnChanges false, a Modified member keeps its local value while
            // a Current member becomes Invalid. With true, a Modified member is set Invalid too.
            if (!discardOwnChanges && Cache.GetMemberPersistenceState(locator, feature) == PersistenceState.Modified)
                return;
            Cache.SetMemberPersistenceState(locator, feature, PersistenceState.Invalid);
        }

        private void InvalidateObject(Locator locator, bool discardOwnChanges)
        {
            // Only persistent, non-derived members are touched. Derived and non-persistent members
            // are left as they are.
            foreach (IStructuralFeature feature in Cache.GetUmlClass(locator).AllStructuralFeatures)
                if (feature.Persistent && !feature.IsDerived)
                    Invalidate(locator, feature, discardOwnChanges);
        }

        private bool IsModified(Locator locator, IStructuralFeature feature)
        {
            // A null locator or one the cache no longer holds counts as unmodified, so such a
            // change starts as Reread. With no feature, as for a deleted object, the object's
            // dirty flag decides.
            if (locator == null || !Cache.Contains(locator))
                return false;
            if (feature != null)
                return Cache.GetMemberPersistenceState(locator, feature) == PersistenceState.Modified;
            return Cache.IsDirty(locator);
        }

        /// <summary>
        /// Writes the version the changes are current to and the ignored versions.
        /// </summary>
        public void Serialize(Stream target, EcoSpaceSerializationConfig config)
        {
            // The layout is the current version, then the count of ignored versions, then each
            // ignored version. The writer is flushed but not disposed, so the target stream stays
            // open.
            BinaryWriter writer = new BinaryWriter(target);
            WriteVersion(writer, m_ChangesCurrentTo);
            SyncVersion[] ignored = IgnoreVersions;
            writer.Write(ignored.Length);
            foreach (SyncVersion version in ignored)
                WriteVersion(writer, version);
            writer.Flush();
        }

        /// <summary>
        /// Reads exactly what Serialize writes. The queued changes are not part of the stream, so a
        /// restore brings back only the version state.
        /// </summary>
        protected override void DoDeserialize(Stream source, BinaryReader reader)
        {
            m_ChangesCurrentTo = ReadVersion(reader);
            int count = reader.ReadInt32();
            lock (m_IgnoreVersions)
            {
                m_IgnoreVersions.Clear();
                for (int i = 0; i < count; i++)
                    m_IgnoreVersions.Add(ReadVersion(reader));
            }
        }

        private static void WriteVersion(BinaryWriter writer, SyncVersion version)
        {
            // ReadVersion reads these fields back as Int32, 16 bytes, Int32 and Boolean, so the
            // written types and their order must match.
            writer.Write(version.Version);
            writer.Write(version.Guid.ToByteArray());
            writer.Write(version.BlockInnerIndex);
            writer.Write(version.IncompleteFetch);
        }

        private static SyncVersion ReadVersion(BinaryReader reader)
        {
            int number = reader.ReadInt32();
            // Guid.ToByteArray always gives 16 bytes, which is the length read here.
            Guid guid = new Guid(reader.ReadBytes(16));
            SyncVersion result = new SyncVersion(number, guid);
            result.BlockInnerIndex = reader.ReadInt32();
            result.IncompleteFetch = reader.ReadBoolean();
            return result;
        }

        /// <summary>
        /// Clears the queue and drops the references to the cache and providers before the base
        /// cleanup runs.
        /// </summary>
        public override void CleanForFree()
        {
            lock (m_Changes)
                m_Changes.Clear();
            PersistenceMapper = null;
            ObjectRepresentationProvider = null;
            Cache = null;
            base.CleanForFree();
        }

        /// <summary>
        /// One reported change. A direct conflict (the member or object has unsaved changes here)
        /// starts Undecided, any other change Reread.
        /// </summary>
        private sealed class Change : IChange
        {
            private readonly ChangeHandlerImpl m_Owner;
            private readonly ChangeKind m_Kind;
            private readonly Locator m_Locator;
            private readonly IStructuralFeature m_Feature;
            /// <summary>
            /// This is fixed at creation from the cache state at that moment. A local edit made
            /// afterwards does not turn a queued change into a conflict.
            /// </summary>
            private readonly bool m_IsDirectConflict;
            private bool m_Applied;

            public Change(ChangeHandlerImpl owner, ChangeKind kind, Locator locator, IStructuralFeature feature)
            {
                m_Owner = owner;
                m_Kind = kind;
                m_Locator = locator;
                m_Feature = feature;
                // Example: a MemberChanged on a member in state Modified is a conflict and starts
                // Undecided, while the same change on a Current member starts Reread.
                // ObjectCreated and All are never conflicts.
                m_IsDirectConflict = kind == ChangeKind.LinkConflict ||
                    ((kind == ChangeKind.MemberChanged || kind == ChangeKind.ObjectDeleted) && owner.IsModified(locator, feature));
                Action = m_IsDirectConflict ? ChangeActionKind.Undecided : ChangeActionKind.Reread;
            }

            public ChangeKind Kind
            {
                get { return m_Kind; }
            }

            public ChangeActionKind Action { get; set; }

            public bool Applied
            {
                get { return m_Applied; }
            }

            public bool IsDirectConflict
            {
                get { return m_IsDirectConflict; }
            }

            public IElement ChangedElement
            {
                get
                {
                    // A change of kind All has no locator and so no element.
                    if (m_Locator == null)
                        return null;
                    // A member change returns the object's property, and any other change returns
                    // the object itself. If the provider gives no object, the result is null.
                    IObjectInstance obj = m_Owner.ObjectRepresentationProvider.IObjectForLocator(m_Locator);
                    if (m_Feature != null && obj != null)
                        return obj.Properties[m_Feature];
                    return obj;
                }
            }

            public IClass ChangedElementType
            {
                get { return m_Locator == null ? null : m_Owner.Cache.GetUmlClass(m_Locator); }
            }

            /// <summary>
            /// Ignore and Keep leave the cache as it is, Undecided waits for a decision; Discard,
            /// Reread and Verify invalidate (Discard and Reread also members changed here).
            /// </summary>
            public void Apply()
            {
                // Changes already applied and undecided changes are skipped, so ApplyAll can be
                // called repeatedly.
                if (m_Applied || Action == ChangeActionKind.Undecided)
                    return;
                // This is set before the Ignore and Keep check, so those changes also count as
                // applied and leave the queue.
                m_Applied = true;
                if (Action == ChangeActionKind.Ignore || Action == ChangeActionKind.Keep)
                    return;
                // Verify invalidates too, but leaves members that are Modified here as they are.
                bool discard = Action == ChangeActionKind.Discard || Action == ChangeActionKind.Reread;
                switch (m_Kind)
                {
                    case ChangeKind.MemberChanged:
                    case ChangeKind.LinkConflict:
                        // The object may have left the cache since the change was queued.
                        if (m_Owner.Cache.Contains(m_Locator))
                            m_Owner.Invalidate(m_Locator, m_Feature, discard);
                        break;
                    case ChangeKind.ObjectDeleted:
                        if (m_Owner.Cache.Contains(m_Locator))
                            m_Owner.InvalidateObject(m_Locator, discard);
                        break;
                    case ChangeKind.ObjectCreated:
                        // The new object is fetched with the next fetch of its class extent.
                        break;
                    case ChangeKind.All:
                        // The locators are copied first so the cache is not enumerated while it is
                        // changed. Passing false keeps unsaved local edits, whatever the Action
                        // is.
                        foreach (Locator locator in new List<Locator>(m_Owner.Cache.GetAllLocators()))
                            m_Owner.InvalidateObject(locator, false);
                        break;
                }
            }
        }
    }
}
