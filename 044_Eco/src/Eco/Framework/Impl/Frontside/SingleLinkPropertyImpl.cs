using System;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// An association end with at most one object. Setting it also sets the other end.
    /// </summary>
    public sealed class SingleLinkPropertyImpl : PropertyImpl
    {
        internal SingleLinkPropertyImpl(ObjectContentImpl owner, IStructuralFeature feature) : base(owner, feature)
        {
        }

        public override ContentType ContentType
        {
            get { return ContentType.ObjectReference; }
        }

        /// <summary>
        /// The object linked to (its generated class instance when it has one), or null.
        /// </summary>
        public override object AsObject
        {
            get
            {
                IObjectInstance obj = Target;
                return obj == null ? null : obj.AsObject;
            }
            set
            {
                if (StructuralFeature.IsDerived && StructuralFeature.IsReverseDerived)
                {
                    OwnerObject.Invoke("set_" + StructuralFeature.Name, value);
                    return;
                }
                CheckWritable();
                Locator target = null;
                if (value != null)
                {
                    IObject obj = ToIObject(value);
                    if (obj == null)
                        throw new ArgumentException("The value is no object of the EcoSpace", "value");
                    if (!obj.UmlClass.ConformsTo(StructuralFeature.Type_))
                        throw new ArgumentException(obj.UmlClass.Name + " does not conform to " + StructuralFeature.Type_.Name, "value");
                    target = Policy.LocatorForIObject(obj);
                    if (target == null)
                        throw new ArgumentException("The object belongs to another EcoSpace", "value");
                }
                Policy.SetSingleLink(Locator, (IAssociationEnd)StructuralFeature, target);
            }
        }

        internal static IObject ToIObject(object value)
        {
            IObject obj = value as IObject;
            if (obj != null)
                return obj;
            IEcoObject ecoObj = value as IEcoObject;
            if (ecoObj != null)
                return ecoObj.AsIObject();
            IObjectProvider provider = value as IObjectProvider;
            if (provider != null)
                return provider.AsIObject();
            IElement element = value as IElement;
            if (element != null && element.AsObject != value)
                return ToIObject(element.AsObject);
            return null;
        }

        /// <summary>
        /// The object representation linked to, or null.
        /// </summary>
        public IObjectInstance Target
        {
            get
            {
                AutoSubscribe();
                if (StructuralFeature.IsDerived)
                {
                    IObject derived = ToIObject(DerivedValue());
                    return derived == null ? null : derived.ObjectInstance;
                }
                Policy.EnsureFetched(Locator, StructuralFeature);
                Locator target = Cache.GetCurrentValue(Locator, StructuralFeature) as Locator;
                return target == null ? null : Policy.IObjectForLocator(target);
            }
        }

        public override bool IsEqual(IElement element)
        {
            if (element == null)
                return false;
            IObject other = ToIObject(element);
            IObjectInstance target = Target;
            if (target == null)
                return other == null || element.AsObject == null;
            return other != null && other.ObjectInstance == target;
        }

        public override void Assign(IElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            AsObject = element.AsObject == null ? null : (object)ToIObject(element);
        }
    }
}
