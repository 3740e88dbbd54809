using System;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.ObjectRepresentation;

namespace Eco.Services.Impl
{
    /// <summary>
    /// Answers the state questions about objects and members from the cache: dirty (changed and
    /// not saved), new (created and not saved) and invalid (to be fetched again).
    /// </summary>
    public class StateServiceImpl : EcoSpacePart, IStateService
    {
        public IObjectRepresentationProvider ObjectRepresentationProvider { get; set; }

        public ICache Cache { get; set; }

        protected override void DoActivate()
        {
            EnsurePropertySet(ObjectRepresentationProvider, "ObjectRepresentationProvider");
            EnsurePropertySet(Cache, "Cache");
        }

        private Locator LocatorOf(IEcoObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            IObjectInstance instance = obj.AsIObject();
            if (instance == null || instance.IsNullInstance)
                return null;
            return ObjectRepresentationProvider.LocatorForIObject(instance);
        }

        /// <summary>
        /// The object of the property and its locator; null when the property is not a member of
        /// an object (a tuple or a variable).
        /// </summary>
        private Locator LocatorOf(IProperty prop)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");
            IObject owner = prop.Owner as IObject;
            if (owner == null)
                return null;
            return LocatorOf(owner.ObjectInstance);
        }

        public bool IsDirty(IEcoObject obj)
        {
            EnsureActive();
            Locator locator = LocatorOf(obj);
            return locator != null && Cache.IsDirty(locator);
        }

        public bool IsDirty(IProperty prop)
        {
            EnsureActive();
            Locator locator = LocatorOf(prop);
            return locator != null && Cache.GetMemberPersistenceState(locator, prop.StructuralFeature) == PersistenceState.Modified;
        }

        public bool IsInvalid(IProperty prop)
        {
            EnsureActive();
            Locator locator = LocatorOf(prop);
            return locator != null && Cache.GetMemberPersistenceState(locator, prop.StructuralFeature) == PersistenceState.Invalid;
        }

        public bool IsNew(IEcoObject obj)
        {
            EnsureActive();
            Locator locator = LocatorOf(obj);
            return locator != null && Cache.GetExistenceState(locator) == ExistenceState.Created;
        }

        public override void CleanForFree()
        {
            ObjectRepresentationProvider = null;
            Cache = null;
        }
    }
}
