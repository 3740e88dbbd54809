/*
 * Lets callers write data straight into the cache for a given object and member. The member can be
 * named by string, by loopback index or by model element. The name and index overloads first
 * resolve an IStructuralFeature and then delegate to the model-element overload. That overload
 * turns objects into cache locators through the object representation provider and hands them to
 * one of the fetch handler's Apply methods. Reads go the other way: a key and a class become a
 * DefaultId, then a locator, then an object instance. The three injected properties must be set
 * before use, and CleanForFree drops them.
 */
using System;
using System.Collections.Generic;
using Eco.Framework;
using Eco.UmlRt;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Services;


namespace Eco.Services.Impl
{
    public class CacheContentServiceImpl : EcoSpacePartWithTypeSystem, ICacheContentService
    {
        private IObjectRepresentationProvider m_ObjRepProv;
        private IFetchHandler m_FetchHandler;
        private ICache m_Cache;

        public IObjectRepresentationProvider ObjectRepresentationProvider
        {
            get { return m_ObjRepProv; }
            set { m_ObjRepProv = value; }
        }

        public IFetchHandler FetchHandler
        {
            get { return m_FetchHandler; }
            set { m_FetchHandler = value; }
        }
        public ICache Cache
        {
            get { return m_Cache; }
            set { m_Cache = value; }
        }

        public CacheContentServiceImpl(IEcoTypeSystem typeSystem)
            : base(typeSystem)
        {
        }

        public IObjectRepresentationProvider GetObjectRepresentationProvider()
        {            
            return ObjectRepresentationProvider;
        }

        public void SendStructuralFeatureChanged(ObjectRepresentation.IObject io, IStructuralFeature sf) {
            // MemberChanged is called on the results of as casts, so this works only when the
            // cache is a CacheImpl and the locator is a CacheLocator.
            var loc = GetObjectRepresentationProvider().LocatorForIObject(io.ObjectInstance);
            (this.Cache as Eco.Framework.Impl.CacheImpl).MemberChanged(loc as Framework.Impl.CacheLocator, sf);
        }

        /// <summary>
        /// Throws ArgumentException when no classifier has this name, and also when the named
        /// classifier exists but is not an IClass.
        /// </summary>
        private IClass GetClassByName(string className)
        {
            IClassifier classifier = TypeSystem.GetClassifierByName(className);
            if (classifier == null)
                throw new ArgumentException(Eco.Interfaces.InterfacesStringRes.sUnknownClassifier(className));
            if (!(classifier is IClass))
                throw new ArgumentException(Eco.Interfaces.InterfacesStringRes.sClassifierIsNotAClass(className));
            return classifier as IClass;
        }

        private IStructuralFeature GetStructuralFeatureByName(ObjectRepresentation.IObject obj, string name)
        {
            // The name is looked up in AllStructuralFeatures of the object's UML class. An unknown
            // name throws ArgumentException with the class and member names.
            IStructuralFeature sf = obj.UmlClass.AllStructuralFeatures.GetItemByName(name);
            if (sf == null)
                throw new ArgumentException(Eco.Interfaces.InterfacesStringRes.sUnknownMember(obj.UmlClass.Name, name));
            return sf;
        }
        private IStructuralFeature GetStructuralFeatureByLoopbackIndex(ObjectRepresentation.IObject obj, int loopbackIndex)
        {
            // The class maps the loopback index to a position in AllStructuralFeatures. That
            // position then selects the feature, with no name check.
            int ix = obj.UmlClass.GetStructuralFeatureIndexByLoopbackIndex(loopbackIndex);
            return obj.UmlClass.AllStructuralFeatures[ix];
        }

        public void SetAttribute(ObjectRepresentation.IObject obj, string attributeName, object value)
        {
            IStructuralFeature sf = GetStructuralFeatureByName(obj, attributeName);
            // The as cast yields null when the named member is not an attribute, and that null is
            // passed on to the fetch handler.
            SetAttribute(obj, sf as IAttribute, value);
        }
        public void SetAttribute(ObjectRepresentation.IObject obj, int loopbackIndex, object value)
        {
            IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
            SetAttribute(obj, sf as IAttribute, value);
        }
        public void SetAttribute(ObjectRepresentation.IObject obj, IAttribute attribute, object value)
        {
            // The owning object is turned into its locator before the value is applied, so the
            // fetch handler works only with locators.
            m_FetchHandler.ApplyAttributeValue(GetLocator(obj), attribute, value);
        }

        public void SetSinglelink(ObjectRepresentation.IObject obj, string attributeName, ObjectRepresentation.IObject value, int orderNo)
        {
            IStructuralFeature sf = GetStructuralFeatureByName(obj, attributeName);
            SetSinglelink(obj, sf as IAssociationEnd, value, orderNo);
        }
        public void SetSinglelink(ObjectRepresentation.IObject obj, IAssociationEnd assocEnd, ObjectRepresentation.IObject value, int orderNo)
        {
            // A null target object becomes a null locator through GetLocator. orderNo is passed
            // through unchanged.
            m_FetchHandler.ApplySinglelink(GetLocator(obj), assocEnd, GetLocator(value), orderNo);
        }
        public void SetSinglelink(ObjectRepresentation.IObject obj, int loopbackIndex, ObjectRepresentation.IObject value, int orderNo)
        {
            IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
            SetSinglelink(obj, sf as IAssociationEnd, value, orderNo);
        }

        public void SetMultilink(ObjectRepresentation.IObject obj, string assocEndName, System.Collections.IEnumerable value)
        {
            IStructuralFeature sf = GetStructuralFeatureByName(obj, assocEndName);
            SetMultilink(obj, sf as IAssociationEnd, value);
        }
        public void SetMultilink(ObjectRepresentation.IObject obj, IAssociationEnd assocEnd, System.Collections.IEnumerable value)
        {
            // Every element must be an IObject, since the foreach casts each one. The resulting
            // locators keep the order of the enumeration.
            List<Locator> locators = new List<Locator>();
            foreach (ObjectRepresentation.IObject item in value)
                locators.Add(GetLocator(item));
            m_FetchHandler.ApplyMultilink(GetLocator(obj), assocEnd, locators, null);
        }
        public void SetMultilink(ObjectRepresentation.IObject obj, int loopbackIndex, System.Collections.IEnumerable value)
        {
            IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
            SetMultilink(obj, sf as IAssociationEnd, value);
        }
        
        public void SetIndirectMultilink(ObjectRepresentation.IObject obj, string assocEndName, System.Collections.IEnumerable value)
        {
            IStructuralFeature sf = GetStructuralFeatureByName(obj, assocEndName);
            SetIndirectMultilink(obj, sf as IAssociationEnd, value);
        }
        
        public void SetIndirectMultilink(ObjectRepresentation.IObject obj, IAssociationEnd assocEnd, System.Collections.IEnumerable value)
        {
            // Every element must be an IObjectPair. Each pair becomes a LocatorPair of the
            // locators of its two objects, in the order Obj1, Obj2.
            List<LocatorPair> lps = new List<LocatorPair>();
            foreach (ObjectRepresentation.IObjectPair item in value)
                lps.Add(new LocatorPair(GetLocator(item.Obj1), GetLocator(item.Obj2)));
            m_FetchHandler.ApplyIndirectMultilink(GetLocator(obj), assocEnd, lps);
        }
        public void SetIndirectMultilink(ObjectRepresentation.IObject obj, int loopbackIndex, System.Collections.IEnumerable value)
        {
            IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
            SetIndirectMultilink(obj, sf as IAssociationEnd, value);
        }

        public void SetIndirectSinglelink(ObjectRepresentation.IObject obj, string assocEndName, ObjectRepresentation.IObjectPair value)
        {
            IStructuralFeature sf = GetStructuralFeatureByName(obj, assocEndName);
            SetIndirectSinglelink(obj, sf as IAssociationEnd, value);
        }
        public void SetIndirectSinglelink(ObjectRepresentation.IObject obj, IAssociationEnd assocEnd, ObjectRepresentation.IObjectPair value)
        {
            // value itself must not be null, because Obj1 and Obj2 are read from it. Either object
            // inside it may be null and then gives a null locator.
            m_FetchHandler.ApplyIndirectSinglelink(GetLocator(obj), assocEnd, new LocatorPair(GetLocator(value.Obj1), GetLocator(value.Obj2)));
        }
        public void SetIndirectSinglelink(ObjectRepresentation.IObject obj, int loopbackIndex, ObjectRepresentation.IObjectPair value)
        {
            IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
            SetIndirectSinglelink(obj, sf as IAssociationEnd, value);
        }

        public void SetMultilinkCurrent(ObjectRepresentation.IObject obj, string assocEndName)
        {
            IStructuralFeature sf = GetStructuralFeatureByName(obj, assocEndName);
            SetMultilinkCurrent(obj, sf as IAssociationEnd);
        }
        public void SetMultilinkCurrent(ObjectRepresentation.IObject obj, IAssociationEnd assocEnd)
        {
            // Goes straight to the cache rather than the fetch handler. It only marks the link
            // member's persistence state as Current on the owner's locator.
            Cache.SetMemberPersistenceState(GetLocator(obj), assocEnd, PersistenceState.Current);
        }
        public void SetMultilinkCurrent(ObjectRepresentation.IObject obj, int loopbackIndex)
        {
            IStructuralFeature sf = GetStructuralFeatureByLoopbackIndex(obj, loopbackIndex);
            SetMultilinkCurrent(obj, sf as IAssociationEnd);
        }
        
        public ObjectRepresentation.IObjectInstance GetObject(Object key, IClass c) 
        {
            // The key and the class's InternalIndex together form the id. For example, key 42 for
            // a class with index 3 gives DefaultId(42, 3), and the cache returns a locator for it,
            // creating one if needed.
            Cache.Locator loc = m_Cache.GetEnsuredLocatorById(new DefaultId(key, c.InternalIndex));
            return GetObject(loc);
        }
        public ObjectRepresentation.IObjectInstance GetObject(Object key, Type t)
        {
            return GetObject(key, TypeSystem.GetClassByType(t));
        }
        public ObjectRepresentation.IObjectInstance GetObject(Object key, string className)
        {
            return GetObject(key, GetClassByName(className));
        }
        private ObjectRepresentation.IObjectInstance GetObject(Cache.Locator loc)
        {
            return m_ObjRepProv.IObjectForLocator(loc);            
        }
        public T GetObject<T>(Object key) where T : class
        {
            // Returns null when the object found is not a T, because of the as cast.
            return GetObject(key, typeof(T)).AsObject as T;
        }

        private Locator GetLocator(ObjectRepresentation.IObject obj)
        {
            // A null object maps to a null locator, which lets the link setters pass empty targets
            // through.
            if (obj == null)
                return null;
            else
                return m_ObjRepProv.LocatorForIObject(obj.ObjectInstance);
        }

        public Object GetKey(ObjectRepresentation.IObject obj){
            Locator loc = GetLocator(obj);
            // Only ids of type DefaultId expose a usable key. Any other id type makes GetKey throw
            // InvalidOperationException instead of returning a value.
            Eco.DataRepresentation.ObjectId id = Cache.GetIdByLocator(loc);
            if (id is DefaultId)
                return id.Key;
            else
                throw new InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sGetKeyNotValidForUnsavedObjects);
        }

        public void SetExtentCurrent(IClass c)
        {
            // The Type and name overloads resolve the class and end up in this call to the cache.
            Cache.SetExtentCurrent(c);
        }
        public void SetExtentCurrent(System.Type t)
        {
            SetExtentCurrent(TypeSystem.GetClassByType(t));
        }
        public void SetExtentCurrent(string className)
        {
            SetExtentCurrent(GetClassByName(className));
        }

        public void ApplyDatablock(Datablock datablock)
        {
            // The whole block goes to the fetch handler, so this service does no per-member
            // resolution here.
            FetchHandler.ApplyDataBlock(datablock);
        }

        public override void CleanForFree()
        {
            // References are cleared before the base cleanup runs.
            Cache = null;
            FetchHandler = null;
            ObjectRepresentationProvider = null;
            base.CleanForFree();
        }
    }
}
