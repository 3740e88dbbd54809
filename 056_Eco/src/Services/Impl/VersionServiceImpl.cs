/*
 * Maps objects and lists of objects between versions by rebuilding each object's id with or
 * without a version timestamp, then resolving that id to an object through Cache and
 * ObjectRepresentationProvider. Version queries and change point conditions both start from an
 * object's id, read from its locator in Cache. Change point conditions pack the ids, the class and
 * the member indices into a ChangePointCondition for the persistence layer to evaluate. Activation
 * requires ObjectRepresentationProvider and Cache; version and time lookups also need a persistent
 * PersistenceHandler.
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
    /// Versioned access to objects: an object at a version is the object whose id carries that
    /// version as timestamp (TimestampedDefaultId); the current object has no timestamp. Version
    /// numbers and times come from the persistence handler. The system wide version number is one
    /// version the application can set to view all objects at.
    /// </summary>
    public class VersionServiceImpl : EcoSpacePart, IVersionService
    {
        /// <summary>
        /// Starts at CurrentVersion, which SystemWideVersionNumberInUse reads as not in use.
        /// </summary>
        private int m_SystemWideVersion = VersionConst.CurrentVersion;

        public IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

        public ICache Cache { get; set; }

        public IPersistenceHandler PersistenceHandler { get; set; }

        protected override void DoActivate()
        {
            EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
            EnsurePropertySet(Cache, "Cache");
        }

        public int CurrentVersion
        {
            get { return VersionConst.CurrentVersion; }
        }

        public int MaxSavedVersion
        {
            // Zero when no persistence handler is set.
            get { return PersistenceHandler == null ? 0 : PersistenceHandler.MaxSavedVersion; }
        }

        public int VersionAtTime(DateTime time)
        {
            EnsurePersistence();
            return PersistenceHandler.VersionAtTime(time);
        }

        public DateTime TimeForVersion(int version)
        {
            EnsurePersistence();
            return PersistenceHandler.TimeForVersion(version);
        }

        private void EnsurePersistence()
        {
            EnsureActive();
            if (PersistenceHandler == null || !PersistenceHandler.IsPersistent)
                throw new InvalidOperationException("Versions need a persistent EcoSpace");
        }

        private ObjectId IdOf(IObject obj)
        {
            // The id comes from the object's locator in Cache.
            return Cache.GetIdByLocator(ObjectRepresentationProvider.LocatorForIObject(obj.ObjectInstance));
        }

        private IObjectInstance ObjectAtVersion(IObject obj, int version)
        {
            // A null object, a missing instance or a null instance is returned unchanged.
            if (obj == null || obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance)
                return obj == null ? null : obj.ObjectInstance;
            ObjectId id = IdOf(obj);
            // An object already at the asked version is returned as it is.
            if (id.Timestamp == version)
                return obj.ObjectInstance;
            ObjectId versionedId;
            if (version == VersionConst.CurrentVersion)
                versionedId = new DefaultId(id.Key, id.ClassId);
            else
            {
                // Only a storable id can have saved versions.
                if (!id.IsStorable)
                    throw new InvalidOperationException("An object that is not saved has no versions");
                versionedId = new TimestampedDefaultId(id.Key, id.ClassId, version);
            }
            // The rebuilt id is turned into a locator by Cache, then into the object at that
            // version.
            return ObjectRepresentationProvider.IObjectForLocator(Cache.GetEnsuredLocatorById(versionedId));
        }

        /// <summary>
        /// The object, or the list of objects, at the version; other elements are returned as
        /// they are.
        /// </summary>
        public IElement GetVersion(int version, IElement element)
        {
            EnsureActive();
            if (element == null)
                return null;
            IObject obj = element as IObject;
            if (obj != null)
                return ObjectAtVersion(obj, version);
            IObjectList list = element as IObjectList;
            if (list != null)
            {
                // The result list comes from the factory of the list's own service provider.
                IVariableFactoryService factory = list.ServiceProvider == null ? null : list.ServiceProvider.GetEcoService<IVariableFactoryService>();
                if (factory == null)
                    throw new InvalidOperationException("No IVariableFactoryService");
                IObjectList result = factory.CreateUntypedObjectList(true);
                // Objects are mapped one by one and their order is kept.
                for (int i = 0; i < list.Count; i++)
                    result.Add(ObjectAtVersion(list[i], version));
                return result;
            }
            return element;
        }

        /// <summary>
        /// The version of a versioned object; CurrentVersion for the current object and for any
        /// other element.
        /// </summary>
        public int ElementVersion(IElement element)
        {
            EnsureActive();
            IObject obj = element as IObject;
            // Anything that is not a real object counts as current.
            if (obj == null || obj.ObjectInstance == null || obj.ObjectInstance.IsNullInstance)
                return VersionConst.CurrentVersion;
            return IdOf(obj).Timestamp;
        }

        public AbstractCondition GetChangePointCondition(IObjectList objects, int startVersion, int stopVersion, string[] members)
        {
            EnsureActive();
            if (objects == null)
                throw new ArgumentNullException("objects");
            ObjectIdList ids = new ObjectIdList();
            IClass commonClass = null;
            for (int i = 0; i < objects.Count; i++)
            {
                IObjectInstance obj = objects[i];
                ids.Add(IdOf(obj));
                // Each object narrows the class shared by all: B and C, both subclasses of A, give
                // A.
                commonClass = commonClass == null ? obj.UmlClass : CommonSuperClass(commonClass, obj.UmlClass);
            }
            int[] memberIds = null;
            // Member names are resolved against the shared class; with no objects none are
            // resolved and memberIds stays null.
            if (members != null && commonClass != null)
            {
                memberIds = new int[members.Length];
                for (int i = 0; i < members.Length; i++)
                {
                    IStructuralFeature feature = commonClass.AllStructuralFeatures.GetItemByName(members[i]);
                    if (feature == null)
                        throw new ArgumentException(commonClass.Name + " has no member " + members[i], "members");
                    // Each member is identified by its index among all structural features of the
                    // class.
                    memberIds[i] = feature.IndexInAllStructuralFeatures;
                }
            }
            // -1 marks an empty object list that has no class.
            int classId = commonClass == null ? -1 : commonClass.InternalIndex;
            return new ChangePointCondition(classId, ids, startVersion, stopVersion, memberIds);
        }

        private static IClass CommonSuperClass(IClass a, IClass b)
        {
            // Walks up from a and returns the first ancestor that b is a kind of; null when they
            // share none.
            for (IClass c = a; c != null; c = c.SuperClass)
                if (b.IsA(c))
                    return c;
            return null;
        }

        public AbstractCondition GetChangePointCondition(IObjectList objects, int startVersion, int stopVersion)
        {
            return GetChangePointCondition(objects, startVersion, stopVersion, null);
        }

        public AbstractCondition GetChangePointCondition(IEcoObject obj, int startVersion, int stopVersion, string[] members)
        {
            EnsureActive();
            if (obj == null)
                throw new ArgumentNullException("obj");
            IObjectInstance instance = obj.AsIObject();
            int[] memberIds = null;
            if (members != null)
            {
                memberIds = new int[members.Length];
                for (int i = 0; i < members.Length; i++)
                {
                    IStructuralFeature feature = instance.UmlClass.AllStructuralFeatures.GetItemByName(members[i]);
                    if (feature == null)
                        throw new ArgumentException(instance.UmlClass.Name + " has no member " + members[i], "members");
                    memberIds[i] = feature.IndexInAllStructuralFeatures;
                }
            }
            // A single object gives its own class and a one-id list.
            return new ChangePointCondition(instance.UmlClass.InternalIndex, new ObjectIdList(IdOf(instance)), startVersion, stopVersion, memberIds);
        }

        public AbstractCondition GetChangePointCondition(IEcoObject obj, int startVersion, int stopVersion)
        {
            return GetChangePointCondition(obj, startVersion, stopVersion, null);
        }

        public bool SystemWideVersionNumberInUse()
        {
            return m_SystemWideVersion != VersionConst.CurrentVersion;
        }

        public int GetSystemWideVersionNumber()
        {
            return m_SystemWideVersion;
        }

        public void SetSystemWideVersionNumber(int version)
        {
            // The value is stored without checks; setting CurrentVersion turns it off again.
            m_SystemWideVersion = version;
        }

        public override void CleanForFree()
        {
            // References are released so nothing stays held after freeing.
            ObjectRepresentationProvider = null;
            Cache = null;
            PersistenceHandler = null;
        }
    }
}
