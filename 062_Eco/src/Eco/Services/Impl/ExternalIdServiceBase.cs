using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
    /// <summary>
    /// Base of the external id services. An external id is "classId!key": classId names the class
    /// of the object in a form chosen by the subclass (GetExternalClassId / GetTopSortedIndex), key
    /// is the key of the object's id in storage. An object not saved yet gets "$new$" before its
    /// key, which only the same EcoSpace can resolve; no object gives "$null$".
    /// The EcoSpace sets ObjectRepresentationProvider, Cache and ServiceProvider before use.
    /// </summary>
    public abstract class ExternalIdServiceBase : EcoSpacePartWithTypeSystem, IExternalIdService
    {
        private const char Separator = '!';

        protected ExternalIdServiceBase(IEcoTypeSystem typeSystem) : base(typeSystem)
        {
        }

        public IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

        public ICache Cache { get; set; }

        public IEcoServiceProvider ServiceProvider { get; set; }

        public IPersistenceHandler PersistenceHandler { get; set; }

        public IAsyncSupportService AsyncSupportService { get; set; }

        /// <summary>
        /// External ids are computed from the ids in the cache, which the cache serializes itself,
        /// so the service writes no state of its own (and DoDeserialize reads none).
        /// </summary>
        public void Serialize(Stream target, EcoSpaceSerializationConfig config)
        {
            if (target == null)
                throw new ArgumentNullException("target");
        }

        public override void CleanForFree()
        {
            ObjectRepresentationProvider = null;
            Cache = null;
            ServiceProvider = null;
            PersistenceHandler = null;
            AsyncSupportService = null;
            base.CleanForFree();
        }

        /// <summary>
        /// The class part of the external id of the object.
        /// </summary>
        protected abstract string GetExternalClassId(IObject obj, Locator loc, ObjectId id);

        /// <summary>
        /// The index of the class (IClass.InternalIndex) that the class part of an external id
        /// names.
        /// </summary>
        protected abstract int GetTopSortedIndex(string externalClassId);

        public string IdForObject(IEcoObject obj)
        {
            if (obj == null)
                return ObjectId.nulltoken;
            IObjectInstance instance = obj.AsIObject();
            if (instance == null || instance.IsNullInstance)
                return ObjectId.nulltoken;
            EnsureSetUp();
            Locator locator = ObjectRepresentationProvider.LocatorForIObject(instance);
            ObjectId id = Cache.GetIdByLocator(locator);
            string key = Convert.ToString(id.Key, CultureInfo.InvariantCulture);
            if (!id.IsStorable)
                key = ObjectId.newidtoken + key;
            return GetExternalClassId(instance, locator, id) + Separator + key;
        }

        IObjectInstance IExternalIdService.ObjectForId(string id)
        {
            if (IsNullId(id))
                return null;
            int separatorIndex = id.IndexOf(Separator);
            if (separatorIndex < 0)
                throw new ArgumentException(id + " is not an external id (classId!key)", "id");
            int topSortedIndex = GetTopSortedIndex(id.Substring(0, separatorIndex));
            return ObjectForKey(id.Substring(separatorIndex + 1), topSortedIndex);
        }

        /// <summary>
        /// The object of the class with the key (the part of an external id after the '!').
        /// </summary>
        public virtual IObjectInstance ObjectForIdSeperateClassInfo(string id, IClass theclass)
        {
            if (theclass == null || IsNullId(id))
                return null;
            return ObjectForKey(id, theclass.InternalIndex);
        }

        /// <summary>
        /// For a class with a Guid attribute named "Guid", the object whose Guid is the id (null when
        /// there is none); for other classes, or an id that is no Guid, ObjectForIdSeperateClassInfo.
        /// </summary>
        public IObjectInstance ObjectForGuidIfClassHasGuidProperty(string id, IClass theclass)
        {
            if (theclass == null || IsNullId(id))
                return null;
            IStructuralFeature guidAttribute = FindGuidAttribute(theclass);
            Guid guid;
            if (guidAttribute == null || !Guid.TryParse(id, out guid))
                return ObjectForIdSeperateClassInfo(id, theclass);
            return ObjectForGuid(theclass, guidAttribute, guid);
        }

        /// <summary>
        /// A complete external id (with '!') is resolved as such; other ids as a Guid where the
        /// class has a Guid attribute, otherwise as the key of an object of the class.
        /// </summary>
        public IObjectInstance ObjectForUnkownId(string id, IClass theclass)
        {
            if (IsNullId(id))
                return null;
            if (id.IndexOf(Separator) >= 0)
                return ((IExternalIdService)this).ObjectForId(id);
            return ObjectForGuidIfClassHasGuidProperty(id, theclass);
        }

        /// <summary>
        /// The objects of the ids, in the order of the ids, leaving out ids of no object; in a
        /// persistent EcoSpace they are fetched together.
        /// </summary>
        public IObjectList ObjectsForIds(List<string> idlist)
        {
            if (idlist == null)
                throw new ArgumentNullException("idlist");
            EnsureSetUp();
            IObjectList result = ServiceProvider.GetEcoService<IVariableFactoryService>().CreateUntypedObjectList(true);
            foreach (string id in idlist)
            {
                IObjectInstance obj = ((IExternalIdService)this).ObjectForId(id);
                if (obj != null)
                    result.Add(obj);
            }
            IPersistenceService persistenceService = ServiceProvider.GetEcoService<IPersistenceService>();
            if (result.Count > 0 && persistenceService != null && persistenceService.IsPersistent)
                persistenceService.EnsureRange(result, 0, result.Count - 1);
            return result;
        }

        private static bool IsNullId(string id)
        {
            return string.IsNullOrEmpty(id) || id == ObjectId.nulltoken;
        }

        private void EnsureSetUp()
        {
            if (ObjectRepresentationProvider == null)
                throw new InvalidOperationException(GetType().Name + ".ObjectRepresentationProvider is not set");
            if (Cache == null)
                throw new InvalidOperationException(GetType().Name + ".Cache is not set");
            if (ServiceProvider == null)
                throw new InvalidOperationException(GetType().Name + ".ServiceProvider is not set");
        }

        /// <summary>
        /// The key is text, so its type is found from the ids the cache holds: an object already
        /// there is found with whichever key type it has; otherwise the first type the text parses
        /// as (Int32, Int64, Guid, String) is taken. A new object ("$new$") is only found when the
        /// cache holds it.
        /// </summary>
        private IObjectInstance ObjectForKey(string key, int topSortedIndex)
        {
            EnsureSetUp();
            bool isNew = key.StartsWith(ObjectId.newidtoken, StringComparison.Ordinal);
            if (isNew)
                key = key.Substring(ObjectId.newidtoken.Length);
            Locator locator = null;
            List<object> candidates = KeyCandidates(key);
            foreach (object candidate in candidates)
            {
                ObjectId candidateId = isNew ? new InternalObjectId(candidate, topSortedIndex) : new DefaultId(candidate, topSortedIndex);
                locator = Cache.GetLocatorById(candidateId);
                if (locator != null)
                    break;
            }
            if (locator == null)
            {
                if (isNew)
                    return null;
                locator = Cache.GetEnsuredLocatorById(new DefaultId(candidates[0], topSortedIndex));
            }
            return ObjectRepresentationProvider.IObjectForLocator(locator);
        }

        private static List<object> KeyCandidates(string key)
        {
            List<object> result = new List<object>(3);
            int intKey;
            long longKey;
            Guid guidKey;
            if (int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out intKey))
                result.Add(intKey);
            if (long.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out longKey))
                result.Add(longKey);
            if (Guid.TryParse(key, out guidKey))
                result.Add(guidKey);
            result.Add(key);
            return result;
        }

        private static IStructuralFeature FindGuidAttribute(IClass theclass)
        {
            foreach (IStructuralFeature feature in theclass.AllStructuralFeatures)
            {
                IAttribute attribute = feature as IAttribute;
                if (attribute != null && string.Equals(attribute.Name, "Guid", StringComparison.OrdinalIgnoreCase) &&
                    attribute.Type_ != null && (attribute.Type_.ObjectType == typeof(Guid) || attribute.Type_.ObjectType == typeof(Guid?)))
                    return attribute;
            }
            return null;
        }

        /// <summary>
        /// Searches storage with OCL-PS in a persistent EcoSpace, the objects in memory otherwise.
        /// </summary>
        private IObjectInstance ObjectForGuid(IClass theclass, IStructuralFeature guidAttribute, Guid guid)
        {
            EnsureSetUp();
            const string variableName = "externalIdGuid";
            IModifiableVariableList variables = ServiceProvider.GetEcoService<IVariableFactoryService>().CreateVariableList(variableName, guid);
            string expression = theclass.Name + ".allInstances->select(" + guidAttribute.Name + " = " + variableName + ")";
            IElementCollection hits;
            IPersistenceService persistenceService = ServiceProvider.GetEcoService<IPersistenceService>();
            IOclPsService oclPsService = ServiceProvider.GetEcoService<IOclPsService>();
            if (persistenceService != null && persistenceService.IsPersistent && oclPsService != null)
                hits = oclPsService.Execute(null, variables, expression, 1, 0);
            else
            {
                IElement found = ServiceProvider.GetEcoService<IOclService>().Evaluate(expression, variables);
                hits = found == null ? null : found.GetAsCollection();
            }
            if (hits == null || hits.Count == 0)
                return null;
            IObject obj = hits[0] as IObject;
            return obj == null ? null : obj.ObjectInstance;
        }
    }
}
