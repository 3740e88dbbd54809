/*
 * Objects live as CacheLocators in a dictionary keyed by ObjectId, and each locator keeps three
 * arrays with one slot per member: the current values, the values last marked fetched, and the
 * persistence states. A member's slot is its IndexInAllStructuralFeatures. GetEnsuredLocatorById
 * creates every locator, including those made by CreateNewObject and by deserialization.
 * SetCurrentValue and the state setters change the slots, then notify the locator's publisher,
 * then recompute dirtiness through UpdateDirty, which raises DirtyChanged. m_Lock guards only the
 * dictionary and the extent set, and the events are raised outside it. Serialize and DoDeserialize
 * use one binary layout, and ReadValue resolves references back into locators.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Internal.CoreGate;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Framework.Impl
{
    /// <summary>
    /// The innermost cache of an EcoSpace: it holds the objects by <see cref="CacheLocator"/>,
    /// their existence and the values of their members, and tells when an object becomes dirty or
    /// clean. Value and existence changes are sent to the publishers of the locator, so the
    /// subscribers of the object representation learn of every change, also of those undo makes.
    /// </summary>
    public class CacheImpl : EcoSpacePartWithTypeSystem, IDefaultCacheImpl, IExecutionAndDebug
    {
        /// <summary>
        /// Guards m_Locators and m_CurrentExtents. Events are raised after the lock is released, so
        /// handlers never run while it is held.
        /// </summary>
        private readonly object m_Lock = new object();
        /// <summary>
        /// Keyed by ObjectId. ApplyTranslationList re-keys an entry in place, so the locator
        /// instance and any references to it stay the same.
        /// </summary>
        private readonly LocatorDictionary m_Locators = new LocatorDictionary();
        /// <summary>
        /// Classes passed to SetExtentCurrent. Being a set, it ignores duplicates, and DoDeactivate
        /// empties it.
        /// </summary>
        private readonly HashSet<IClass> m_CurrentExtents = new HashSet<IClass>();
        /// <summary>
        /// Built lazily by ClassById from the type system, keyed by each class's InternalIndex.
        /// </summary>
        private Dictionary<int, IClass> m_ClassesById;
        private IAsyncSupportService m_AsyncSupportService;
        private AbstractDefaultCacheLocatorFactory m_LocatorFactory;
        /// <summary>
        /// Read by IsPersistent and IsPersistentObject. False means the space keeps nothing in
        /// storage.
        /// </summary>
        private bool m_Persistent;

        public CacheImpl(IEcoTypeSystem typeSystem, IAsyncSupportService asyncSupportService) : base(typeSystem)
        {
            m_AsyncSupportService = asyncSupportService;
        }

        /// <summary>
        /// Raised by UpdateDirty with the locator whose dirty state was recomputed.
        /// </summary>
        public event EventHandler<LocatorEventArgs> DirtyChanged;

        /// <summary>
        /// Raised only when GetEnsuredLocatorById makes a new locator, never when it returns one
        /// already held.
        /// </summary>
        public event EventHandler<LocatorEventArgs> LocatorAdded;

        /// <summary>Raised when a value that is saved changes here (the realtime subscriber tells the server).</summary>
        public event EventHandler<RealtimeChangeArgs> OnRealtimeChangeDetected;

        /// <summary>
        /// True when the EcoSpace has a persistence mapper, so objects of persistent classes are
        /// kept in storage.
        /// </summary>
        public bool Persistent
        {
            get { return m_Persistent; }
            set { m_Persistent = value; }
        }

        /// <summary>
        /// Makes the locators; without one the cache makes plain <see cref="CacheLocator"/>s.
        /// </summary>
        public AbstractDefaultCacheLocatorFactory LocatorFactory
        {
            get { return m_LocatorFactory; }
            set { m_LocatorFactory = value; }
        }

        /// <summary>
        /// Every public entry goes through here. A null locator throws ArgumentNullException, and a
        /// Locator of another kind throws ArgumentException.
        /// </summary>
        private static CacheLocator AsCacheLocator(Locator locator)
        {
            if (locator == null)
                throw new ArgumentNullException("locator");
            CacheLocator result = locator as CacheLocator;
            if (result == null)
                throw new ArgumentException("The locator does not belong to this cache", "locator");
            return result;
        }

        /// <summary>
        /// Turns a feature into a slot index. For a class with 5 members, index 5 or -1 throws, so
        /// a feature of an unrelated class with a larger index is rejected.
        /// </summary>
        private static int IndexOf(CacheLocator locator, IStructuralFeature structuralFeature)
        {
            if (structuralFeature == null)
                throw new ArgumentNullException("structuralFeature");
            int index = structuralFeature.IndexInAllStructuralFeatures;
            if (index < 0 || index >= locator.Contents.Length)
                throw new ArgumentException(structuralFeature.Name + " is no member of " + locator.UmlClass.Name, "structuralFeature");
            return index;
        }

        /// <summary>
        /// Only association ends can be multi links, so attributes always give false. Decides
        /// reference versus value comparison in SetCurrentValue and the empty-list result in
        /// GetCurrentValue.
        /// </summary>
        private static bool IsMultiLink(IStructuralFeature structuralFeature)
        {
            IAssociationEnd end = structuralFeature as IAssociationEnd;
            return end != null && !end.Multiplicity.IsSingle;
        }

        /// <summary>
        /// Members whose change is saved: persistent attributes and single link ends, and multi
        /// link ends whose other end is multi too (kept in a link table).
        /// </summary>
        private static bool ChangeIsSaved(IStructuralFeature structuralFeature)
        {
            // Non-persistent or derived members are never saved, so a change to them leaves the
            // member Current rather than Modified.
            if (!structuralFeature.Persistent || structuralFeature.IsDerived)
                return false;
            IAssociationEnd end = structuralFeature as IAssociationEnd;
            // Attributes and single ends count as saved.
            if (end == null || end.Multiplicity.IsSingle)
                return true;
            // A multi end counts only when its opposite is multi too. For example, the many end of
            // a one-to-many association gives false.
            return end.OppositeEnd != null && !end.OppositeEnd.Multiplicity.IsSingle;
        }

        /// <summary>
        /// True only when the entry held for the locator's id is this very locator and it has not
        /// been removed. A stale locator whose id was taken over gives false.
        /// </summary>
        public bool Contains(Locator locator)
        {
            CacheLocator l = locator as CacheLocator;
            return l != null && !l.Removed && m_Locators.Get(l.ObjectId) == l;
        }

        public bool IsPersistent(Locator locator)
        {
            // Both the space and the class must be persistent.
            return m_Persistent && AsCacheLocator(locator).UmlClass.Persistent;
        }

        public bool IsDirty(Locator locator)
        {
            return ComputeDirty(AsCacheLocator(locator));
        }

        /// <summary>
        /// A removed object is never dirty. A Created object is dirty only if its class is
        /// persistent. A Deleted object is dirty only if it has existed, because there is then
        /// something to delete. Otherwise any Modified member makes it dirty: states Current,
        /// Modified give true.
        /// </summary>
        private static bool ComputeDirty(CacheLocator l)
        {
            if (l.Removed)
                return false;
            switch (l.Existence)
            {
                case ExistenceState.Created:
                    return l.UmlClass.Persistent;
                case ExistenceState.Deleted:
                    return l.HasExisted;
                default:
                    foreach (PersistenceState s in l.States)
                        if (s == PersistenceState.Modified)
                            return true;
                    return false;
            }
        }

        /// <summary>
        /// Raises DirtyChanged when the dirty state differs from the one last announced (or always).
        /// </summary>
        private void UpdateDirty(CacheLocator l)
        {
            UpdateDirty(l, false);
        }

        /// <summary>
        /// l.Dirty holds the last announced state, so without always the event fires only on a
        /// flip. The handler is copied to a local first so that an unsubscribe between check and
        /// call cannot make it null.
        /// </summary>
        private void UpdateDirty(CacheLocator l, bool always)
        {
            bool dirty = ComputeDirty(l);
            if (dirty == l.Dirty && !always)
                return;
            l.Dirty = dirty;
            EventHandler<LocatorEventArgs> handler = DirtyChanged;
            if (handler != null)
                handler(this, new LocatorEventArgs(l));
        }

        public ObjectId GetIdByLocator(Locator locator)
        {
            return AsCacheLocator(locator).ObjectId;
        }

        /// <summary>
        /// Gives null for an id not held, which GetEnsuredLocatorById relies on.
        /// </summary>
        public Locator GetLocatorById(ObjectId id)
        {
            lock (m_Lock)
                return m_Locators.Get(id);
        }

        /// <summary>
        /// Not locked itself; GetEnsuredLocatorById calls it under m_Lock. Two classes with the
        /// same InternalIndex leave the later one in the map. An unknown class id throws.
        /// </summary>
        private IClass ClassById(int classId)
        {
            if (m_ClassesById == null)
            {
                Dictionary<int, IClass> classes = new Dictionary<int, IClass>();
                foreach (IClass c in TypeSystem.AllClasses)
                    classes[c.InternalIndex] = c;
                m_ClassesById = classes;
            }
            IClass result;
            if (!m_ClassesById.TryGetValue(classId, out result))
                throw new ArgumentException("No class has the id " + classId);
            return result;
        }

        /// <summary>
        /// An unknown id from storage gets an existing object whose members are not fetched; an
        /// unknown id that is not storable is a new object, which does not exist until it is
        /// set Created.
        /// </summary>
        public Locator GetEnsuredLocatorById(ObjectId id)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            CacheLocator result;
            lock (m_Lock)
            {
                // An id already held returns at once, without LocatorAdded.
                result = m_Locators.Get(id);
                if (result != null)
                    return result;
                IClass umlClass = ClassById(id.ClassId);
                // The factory may give null or a locator of another kind; either way a plain
                // CacheLocator is used.
                result = m_LocatorFactory == null ? null : m_LocatorFactory.CreateLocator(id, umlClass) as CacheLocator;
                if (result == null)
                    result = new CacheLocator(id, umlClass);
                // A storable id stands for an object already in storage, so it starts Existing and
                // HasExisted. Any other id starts Deleted until SetExistenceState makes it
                // Created.
                if (id.IsStorable)
                {
                    result.Existence = ExistenceState.Existing;
                    result.HasExisted = true;
                }
                else
                    result.Existence = ExistenceState.Deleted;
                // Every member starts Invalid. This marks it as needing a fetch and makes
                // SetCurrentValue store even a value equal to the slot's default.
                for (int i = 0; i < result.States.Length; i++)
                    result.States[i] = PersistenceState.Invalid;
                // Added under the lock, but LocatorAdded is raised only after the lock is
                // released.
                m_Locators.Add(result);
            }
            EventHandler<LocatorEventArgs> handler = LocatorAdded;
            if (handler != null)
                handler(this, new LocatorEventArgs(result));
            return result;
        }

        /// <summary>
        /// The objects held, without those deleted and no longer needing a save.
        /// </summary>
        public IEnumerable<Locator> GetAllLocators()
        {
            // Copied under the lock, so callers enumerate a snapshot without holding it. Deleted
            // objects that never existed need no save and are left out.
            List<Locator> result = new List<Locator>();
            lock (m_Lock)
            {
                foreach (CacheLocator l in m_Locators.All)
                    if (l.Existence != ExistenceState.Deleted || l.HasExisted)
                        result.Add(l);
            }
            return result;
        }

        public IClass GetUmlClass(Locator locator)
        {
            return AsCacheLocator(locator).UmlClass;
        }

        public ExistenceState GetExistenceState(Locator locator)
        {
            return AsCacheLocator(locator).Existence;
        }

        public void SetExistenceState(Locator locator, ExistenceState state)
        {
            // Re-adding under the lock makes Contains and GetLocatorById find the object again.
            CacheLocator l = AsCacheLocator(locator);
            if (l.Removed)
            {
                // A removed object that comes back (undo of the save of a delete) is held again.
                lock (m_Lock)
                    m_Locators.Add(l);
                l.Removed = false;
            }
            // Set before the early return, so HasExisted is recorded even when the state does not
            // change.
            if (state == ExistenceState.Existing && IsPersistentObject(l))
                l.HasExisted = true;
            // An unchanged state sends nothing and raises no DirtyChanged.
            if (l.Existence == state)
                return;
            l.Existence = state;
            // The slot one past the last member carries existence notices, as in RemoveLocator.
            Send(l, l.Contents.Length);
            // Existence changes are announced through DirtyChanged even when the dirty state stays
            // (as for objects of transient classes), so extents learn of every object that comes
            // or goes.
            UpdateDirty(l, true);
        }

        /// <summary>
        /// True for a storable id, for any object when the space is not persistent, or for an
        /// object of a persistent class. An object of a transient class with an unstorable id in a
        /// persistent space gives false, so its later deletion is never dirty.
        /// </summary>
        private bool IsPersistentObject(CacheLocator l)
        {
            return l.ObjectId != null && (l.ObjectId.IsStorable || !m_Persistent || l.UmlClass.Persistent);
        }

        /// <summary>
        /// After Removed is set, ComputeDirty gives false, so a dirty object announces that it is
        /// now clean.
        /// </summary>
        public void RemoveLocator(Locator locator)
        {
            CacheLocator l = AsCacheLocator(locator);
            lock (m_Lock)
                m_Locators.Remove(l);
            l.Removed = true;
            Send(l, l.Contents.Length);
            UpdateDirty(l);
        }

        /// <summary>
        /// A multi link never set reads as a fresh empty list that is not stored back. Adding to
        /// that list changes nothing the cache holds.
        /// </summary>
        public object GetCurrentValue(Locator locator, IStructuralFeature structuralFeature)
        {
            CacheLocator l = AsCacheLocator(locator);
            int index = IndexOf(l, structuralFeature);
            object result = l.Contents[index];
            if (result == null && IsMultiLink(structuralFeature))
                return new List<Locator>();
            return result;
        }

        public void SetCurrentValue(Locator locator, IStructuralFeature structuralFeature, object value)
        {
            CacheLocator l = AsCacheLocator(locator);
            int index = IndexOf(l, structuralFeature);
            object old = l.Contents[index];
            // Multi-link lists compare by reference, so a new list with the same elements still
            // counts as a change. Other values compare with Equals.
            bool same = IsMultiLink(structuralFeature) ? ReferenceEquals(old, value) : Equals(old, value);
            // An equal value is still stored when the member is Invalid, which makes it valid.
            // Only an equal value over a valid member is skipped.
            if (same && l.States[index] != PersistenceState.Invalid)
                return;
            l.Contents[index] = value;
            // FetchedValues is left alone, so the fetched value stays for comparison until the
            // state is set Current.
            l.States[index] = ChangeIsSaved(structuralFeature) ? PersistenceState.Modified : PersistenceState.Current;
            // Only changes that will be saved are reported as realtime changes.
            if (l.States[index] == PersistenceState.Modified)
                OnRealtimeChangeDetected?.Invoke(this, new RealtimeChangeArgs { Locator = l, Feature = structuralFeature });
            // The order is member subscribers first, then dirty recomputation, then ValueChanged.
            Send(l, index);
            UpdateDirty(l);
            ValueChanged?.Invoke(l, structuralFeature);
        }

        /// <summary>Raised after SetCurrentValue stored a new value (the model layer follows its edits with it).</summary>
        public event Action<Locator, IStructuralFeature> ValueChanged;

        /// <summary>
        /// The value copied from Contents when the member or object was last set Current.
        /// </summary>
        public object GetFetchedValue(Locator locator, IStructuralFeature structuralFeature)
        {
            CacheLocator l = AsCacheLocator(locator);
            return l.FetchedValues[IndexOf(l, structuralFeature)];
        }

        public PersistenceState GetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature)
        {
            CacheLocator l = AsCacheLocator(locator);
            return l.States[IndexOf(l, structuralFeature)];
        }

        /// <summary>
        /// Current makes the current value the fetched one; Invalid forgets nothing but marks the
        /// value as needing a fetch.
        /// </summary>
        public void SetMemberPersistenceState(Locator locator, IStructuralFeature structuralFeature, PersistenceState state)
        {
            CacheLocator l = AsCacheLocator(locator);
            int index = IndexOf(l, structuralFeature);
            // The copy happens before the early return, so the fetched value is refreshed even
            // when the state is already Current.
            if (state == PersistenceState.Current)
                l.FetchedValues[index] = l.Contents[index];
            // An unchanged state skips UpdateDirty.
            if (l.States[index] == state)
                return;
            l.States[index] = state;
            UpdateDirty(l);
        }

        /// <summary>A new object of the class: Created, with no member set (DataMigrate fills it in).</summary>
        public Locator CreateNewObject(IClass umlClass)
        {
            // The new id goes through GetEnsuredLocatorById. If it is not storable, the object
            // starts Deleted, so the switch to Created sends the existence notice and raises
            // DirtyChanged.
            if (umlClass == null)
                throw new ArgumentNullException("umlClass");
            Locator locator = GetEnsuredLocatorById(Frontside.DefaultFrontsidePolicy.NewInternalId(umlClass));
            SetExistenceState(locator, ExistenceState.Created);
            return locator;
        }

        /// <summary>The object's current member values (locators as the cache holds them), existence and timestamp.</summary>
        public ObjectContents GetObjectContents(Locator locator)
        {
            // Members follow IndexInAllStructuralFeatures order. A multi link never set stays null
            // here, unlike GetCurrentValue, and lists are the same instances the cache holds.
            CacheLocator l = AsCacheLocator(locator);
            ObjectContents result = new ObjectContents(l.ObjectId) { ExistenceState = l.Existence, Timestamp = l.Timestamp };
            foreach (object value in l.Contents)
                result.Members.Add(value);
            return result;
        }

        /// <summary>Sets the persistence state of every member of the object (Saved makes the current values the fetched ones).</summary>
        public void SetPersistenceState(Locator locator, PersistenceState state)
        {
            // Only Current copies the current values into the fetched ones. No member publisher is
            // notified, and UpdateDirty runs once whatever the old states were.
            CacheLocator l = AsCacheLocator(locator);
            for (int i = 0; i < l.States.Length; i++)
            {
                if (state == PersistenceState.Current)
                    l.FetchedValues[i] = l.Contents[i];
                l.States[i] = state;
            }
            UpdateDirty(l);
        }

        public void SetTimestamp(Locator locator, int timestamp)
        {
            // The timestamp is stored without any notice or change to dirtiness.
            AsCacheLocator(locator).Timestamp = timestamp;
        }

        public void SetExtentCurrent(IClass umlClass)
        {
            if (umlClass == null)
                throw new ArgumentNullException("umlClass");
            lock (m_Lock)
                m_CurrentExtents.Add(umlClass);
        }

        /// <summary>
        /// Ids the cache does not hold are skipped, as are null or equal new ids. No events are
        /// raised, because the locator objects themselves are unchanged.
        /// </summary>
        public void ApplyTranslationList(IdTranslationList translationList)
        {
            if (translationList == null)
                throw new ArgumentNullException("translationList");
            lock (m_Lock)
            {
                foreach (ObjectId oldId in translationList.OldIds)
                {
                    CacheLocator l = m_Locators.Get(oldId);
                    if (l == null)
                        continue;
                    ObjectId newId = translationList.TranslateToNewId(oldId);
                    if (newId != null && !newId.Equals(oldId))
                        m_Locators.ChangeId(l, newId);
                }
            }
        }

        /// <summary>
        /// Tells the subscribers of the member that its value changed outside of SetCurrentValue.
        /// </summary>
        public void MemberChanged(CacheLocator locator, IStructuralFeature structuralFeature)
        {
            // Only the member's subscribers are told. Its state, dirtiness and ValueChanged are
            // untouched.
            if (locator == null)
                throw new ArgumentNullException("locator");
            Send(locator, IndexOf(locator, structuralFeature));
        }

        /// <summary>
        /// The locator is the sender. A slot whose GetPublisher gives null sends nothing.
        /// </summary>
        private void Send(CacheLocator l, int index)
        {
            Publisher publisher = l.GetPublisher(index, false);
            if (publisher != null)
                publisher.Send(l, EventArgs.Empty);
        }

        /// <summary>
        /// Marking every locator Removed before clearing makes Contains false for any locator still
        /// referenced elsewhere.
        /// </summary>
        protected override void DoDeactivate()
        {
            lock (m_Lock)
            {
                foreach (CacheLocator l in m_Locators.All)
                    l.Removed = true;
                m_Locators.Clear();
                m_CurrentExtents.Clear();
            }
            base.DoDeactivate();
        }

        public void PruneResources(bool LowMemoryCondition)
        {
            lock (m_Lock)
                m_Locators.PruneResources(LowMemoryCondition);
        }

        /// <summary>
        /// Releases held references and the DirtyChanged and LocatorAdded handlers before the base
        /// cleanup.
        /// </summary>
        public override void CleanForFree()
        {
            lock (m_Lock)
                m_Locators.CleanForFree();
            m_AsyncSupportService = null;
            m_LocatorFactory = null;
            DirtyChanged = null;
            LocatorAdded = null;
            base.CleanForFree();
        }

        /// <summary>
        /// Reads the locators under the lock. The depth bounds how far the information is collected
        /// and defaults to 10.
        /// </summary>
        public EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth = 10)
        {
            lock (m_Lock)
                return m_Locators.GetRuntimeInformation(owner, settings, depth);
        }

        // Serialization: per object its id, class, existence and, per member, state, current and
        // fetched value.

        public void Serialize(Stream target, EcoSpaceSerializationConfig config)
        {
            // The layout is a count, then per object its id, existence, HasExisted, member count,
            // and then per member its state, current value and fetched value.
            if (target == null)
                throw new ArgumentNullException("target");
            List<CacheLocator> locators = new List<CacheLocator>();
            lock (m_Lock)
            {
                // A given object set is filtered to held locators. Without one, every held locator
                // is written, including deleted ones that never existed, which GetAllLocators
                // would omit.
                if (config != null && config.ObjectsToSerialize != null)
                {
                    foreach (Locator l in config.ObjectsToSerialize)
                        if (l is CacheLocator && !((CacheLocator)l).Removed)
                            locators.Add((CacheLocator)l);
                }
                else
                    locators.AddRange(m_Locators.All);
            }
            // The writer is flushed but not disposed, since disposing a BinaryWriter closes the
            // target stream.
            BinaryWriter w = new BinaryWriter(target);
            w.Write(locators.Count);
            foreach (CacheLocator l in locators)
            {
                ObjectId.SerializeId(target, l.ObjectId);
                w.Write((int)l.Existence);
                w.Write(l.HasExisted);
                w.Write(l.Contents.Length);
                for (int i = 0; i < l.Contents.Length; i++)
                {
                    w.Write((int)l.States[i]);
                    WriteValue(target, w, l.Contents[i]);
                    WriteValue(target, w, l.FetchedValues[i]);
                }
            }
            w.Flush();
        }

        protected override void DoDeserialize(Stream source, BinaryReader reader)
        {
            // Objects referenced before their own record get a locator from ReadValue first; their
            // record then overwrites its existence and members.
            int count = reader.ReadInt32();
            for (int n = 0; n < count; n++)
            {
                ObjectId id = ObjectId.DeserializeId(source, reader);
                // Makes or reuses the locator, raising LocatorAdded only for a new one. Existence
                // is then overwritten directly, without the existence notice.
                CacheLocator l = (CacheLocator)GetEnsuredLocatorById(id);
                l.Existence = (ExistenceState)reader.ReadInt32();
                l.HasExisted = reader.ReadBoolean();
                int members = reader.ReadInt32();
                // A class with 7 members read from a stream that says 6 throws, leaving the
                // earlier objects already applied.
                if (members != l.Contents.Length)
                    throw new InvalidDataException("The stream does not match the model: " + l.UmlClass.Name);
                for (int i = 0; i < members; i++)
                {
                    l.States[i] = (PersistenceState)reader.ReadInt32();
                    l.Contents[i] = ReadValue(source, reader);
                    l.FetchedValues[i] = ReadValue(source, reader);
                }
                // Dirtiness is recomputed per object, but member publishers are not notified.
                UpdateDirty(l);
            }
        }

        /// <summary>
        /// Written as one byte per value. The tag is the member's position, so inserting a name
        /// would change the meaning of stored streams; new kinds go at the end.
        /// </summary>
        private enum ValueKind
        {
            Null, String, Int32, Int64, Double, Boolean, DateTime, Decimal, Guid, Locator, LocatorList,
            Enum, Bytes, Single, Int16, Byte, TimeSpan, Char, UInt32, UInt64, DateTimeOffset
        }

        /// <summary>
        /// Null, locators and locator lists are tested before the scalar types.
        /// </summary>
        private static void WriteValue(Stream target, BinaryWriter w, object value)
        {
            if (value == null) { w.Write((byte)ValueKind.Null); return; }
            if (value is CacheLocator)
            {
                w.Write((byte)ValueKind.Locator);
                // The flush keeps the kind byte ahead of the id that SerializeId writes straight
                // to the stream.
                w.Flush();
                ObjectId.SerializeId(target, ((CacheLocator)value).ObjectId);
                return;
            }
            IList<Locator> list = value as IList<Locator>;
            if (list != null)
            {
                w.Write((byte)ValueKind.LocatorList);
                w.Write(list.Count);
                w.Flush();
                foreach (Locator l in list)
                    ObjectId.SerializeId(target, ((CacheLocator)l).ObjectId);
                return;
            }
            if (value is Enum)
            {
                w.Write((byte)ValueKind.Enum);
                // The assembly-qualified name lets Type.GetType find the enum type when reading.
                w.Write(value.GetType().AssemblyQualifiedName);
                w.Write(Convert.ToInt64(value));
                return;
            }
            // DateTime goes through ToBinary so its Kind survives. A type not listed throws before
            // any byte of that value is written, though earlier values are already in the stream.
            if (value is string) { w.Write((byte)ValueKind.String); w.Write((string)value); }
            else if (value is int) { w.Write((byte)ValueKind.Int32); w.Write((int)value); }
            else if (value is long) { w.Write((byte)ValueKind.Int64); w.Write((long)value); }
            else if (value is double) { w.Write((byte)ValueKind.Double); w.Write((double)value); }
            else if (value is bool) { w.Write((byte)ValueKind.Boolean); w.Write((bool)value); }
            else if (value is DateTime) { w.Write((byte)ValueKind.DateTime); w.Write(((DateTime)value).ToBinary()); }
            else if (value is decimal) { w.Write((byte)ValueKind.Decimal); w.Write((decimal)value); }
            else if (value is Guid) { w.Write((byte)ValueKind.Guid); w.Write(((Guid)value).ToByteArray()); }
            else if (value is byte[]) { w.Write((byte)ValueKind.Bytes); w.Write(((byte[])value).Length); w.Write((byte[])value); }
            else if (value is float) { w.Write((byte)ValueKind.Single); w.Write((float)value); }
            else if (value is short) { w.Write((byte)ValueKind.Int16); w.Write((short)value); }
            else if (value is byte) { w.Write((byte)ValueKind.Byte); w.Write((byte)value); }
            else if (value is TimeSpan) { w.Write((byte)ValueKind.TimeSpan); w.Write(((TimeSpan)value).Ticks); }
            else if (value is char) { w.Write((byte)ValueKind.Char); w.Write((char)value); }
            else if (value is uint) { w.Write((byte)ValueKind.UInt32); w.Write((uint)value); }
            else if (value is ulong) { w.Write((byte)ValueKind.UInt64); w.Write((ulong)value); }
            else if (value is DateTimeOffset)
            {
                // Ticks first, then the offset's ticks, which ReadValue reads in the same order.
                w.Write((byte)ValueKind.DateTimeOffset);
                w.Write(((DateTimeOffset)value).Ticks);
                w.Write(((DateTimeOffset)value).Offset.Ticks);
            }
            else
                throw new NotSupportedException("A value of type " + value.GetType().FullName + " cannot be serialized");
            w.Flush();
        }

        private object ReadValue(Stream source, BinaryReader r)
        {
            // Every case mirrors a branch of WriteValue. Both sides must change together.
            ValueKind kind = (ValueKind)r.ReadByte();
            switch (kind)
            {
                case ValueKind.Null: return null;
                // References resolve through GetEnsuredLocatorById, so an object not yet read gets
                // a locator, Existing if its id is storable.
                case ValueKind.Locator: return GetEnsuredLocatorById(ObjectId.DeserializeId(source, r));
                case ValueKind.LocatorList:
                    {
                        int count = r.ReadInt32();
                        List<Locator> list = new List<Locator>(count);
                        for (int i = 0; i < count; i++)
                            list.Add(GetEnsuredLocatorById(ObjectId.DeserializeId(source, r)));
                        return list;
                    }
                case ValueKind.Enum:
                    {
                        // Passing true makes a missing enum type throw instead of giving null.
                        Type t = Type.GetType(r.ReadString(), true);
                        return Enum.ToObject(t, r.ReadInt64());
                    }
                case ValueKind.String: return r.ReadString();
                case ValueKind.Int32: return r.ReadInt32();
                case ValueKind.Int64: return r.ReadInt64();
                case ValueKind.Double: return r.ReadDouble();
                case ValueKind.Boolean: return r.ReadBoolean();
                case ValueKind.DateTime: return DateTime.FromBinary(r.ReadInt64());
                case ValueKind.Decimal: return r.ReadDecimal();
                // 16 bytes, the length Guid.ToByteArray writes.
                case ValueKind.Guid: return new Guid(r.ReadBytes(16));
                // The length prefix is read first, then that many bytes.
                case ValueKind.Bytes: return r.ReadBytes(r.ReadInt32());
                case ValueKind.Single: return r.ReadSingle();
                case ValueKind.Int16: return r.ReadInt16();
                case ValueKind.Byte: return r.ReadByte();
                case ValueKind.TimeSpan: return new TimeSpan(r.ReadInt64());
                case ValueKind.Char: return r.ReadChar();
                case ValueKind.UInt32: return r.ReadUInt32();
                case ValueKind.UInt64: return r.ReadUInt64();
                case ValueKind.DateTimeOffset:
                    {
                        long ticks = r.ReadInt64();
                        return new DateTimeOffset(ticks, new TimeSpan(r.ReadInt64()));
                    }
                default:
                    // A tag outside the enum throws InvalidDataException.
                    throw new InvalidDataException("Unknown value kind " + kind);
            }
        }
    }
}
