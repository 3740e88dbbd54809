/*
 * Handles an association end that links at most one object. A read resolves the cached locator to
 * an object representation, or, for a derived end, the derived member manager's value; each read
 * also auto-subscribes. A write turns the value into an IObject, checks its class and EcoSpace,
 * and hands the locator to the policy's SetSingleLink. As an object reference, the members,
 * deletion, list and string forms are forwarded to the linked object, and Count is 0 or 1.
 */
using System;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// An association end with at most one object. Setting it also sets the other end.
    /// </summary>
    public sealed class SingleLinkPropertyImpl : PropertyImpl, IObjectReference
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
                // A reverse-derived end is set by invoking the owner's "set_" plus feature name
                // method, for example "set_Customer". That call returns before CheckWritable is
                // reached.
                if (StructuralFeature.IsDerived && StructuralFeature.IsReverseDerived)
                {
                    OwnerObject.Invoke("set_" + StructuralFeature.Name, value);
                    return;
                }
                CheckWritable();
                Locator target = null;
                if (value != null)
                {
                    // ToIObject accepts an IObject, an IEcoObject, an IObjectProvider or an
                    // element wrapping one of these; any other value is rejected below.
                    IObject obj = ToIObject(value);
                    if (obj == null)
                        throw new ArgumentException("The value is no object of the EcoSpace", "value");
                    // The linked object's class must conform to the end's declared type.
                    if (!obj.UmlClass.ConformsTo(StructuralFeature.Type_))
                        throw new ArgumentException(obj.UmlClass.Name + " does not conform to " + StructuralFeature.Type_.Name, "value");
                    // A null locator means the object is not known to this policy, which is
                    // reported as belonging to another EcoSpace.
                    target = Policy.LocatorForIObject(obj);
                    if (target == null)
                        throw new ArgumentException("The object belongs to another EcoSpace", "value");
                }
                // A null target clears the link.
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
            // This guard stops the recursion when an element's AsObject returns the element
            // itself.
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
                // The subscription is made before the value is read, so an empty link is also
                // watched for changes.
                AutoSubscribe();
                if (StructuralFeature.IsDerived)
                {
                    // A derived end takes its value from the derived member manager and unwraps it
                    // with ToIObject.
                    IObject derived = ToIObject(DerivedValue());
                    return derived == null ? null : derived.ObjectInstance;
                }
                // The member is fetched before the cache is read, so the cached value reflects the
                // stored link.
                Policy.EnsureFetched(Locator, StructuralFeature);
                // Any cached value that is not a Locator reads as an empty link.
                Locator target = Cache.GetCurrentValue(Locator, StructuralFeature) as Locator;
                return target == null ? null : Policy.IObjectForLocator(target);
            }
        }

        // As an object reference (OCL navigates through it): the members of the linked object;
        // Count is 0 for an empty link.

        public IObjectInstance ObjectInstance
        {
            get { return Target; }
        }

        IObjectInstance IEcoObject.AsIObject()
        {
            return Target;
        }

        /// <summary>
        /// The member's own policy when it has one (inner link ends); ordinary links have none.
        /// </summary>
        public InnerLinkFrontsidePolicy MemberPolicy { get; internal set; }

        public int Count
        {
            // Each call reads Target again, which also auto-subscribes.
            get { return Target == null ? 0 : 1; }
        }

        public IClass UmlClass
        {
            get
            {
                IObjectInstance target = Target;
                // An empty link still reports a class: the declared type of the end.
                return target != null ? target.UmlClass : (IClass)StructuralFeature.Type_;
            }
        }

        public IPropertyCollection Properties
        {
            // On an empty link, this throws through EnsuredTarget.
            get { return EnsuredTarget().Properties; }
        }

        public string DefaultStringRepresentation
        {
            get
            {
                IObjectInstance target = Target;
                return target == null ? string.Empty : target.DefaultStringRepresentation;
            }
        }

        public bool Deleted
        {
            get
            {
                IObjectInstance target = Target;
                return target != null && target.Deleted;
            }
        }

        public bool IsDeletable
        {
            get
            {
                IObjectInstance target = Target;
                return target != null && target.IsDeletable;
            }
        }

        public void Delete()
        {
            EnsuredTarget().Delete();
        }

        /// <summary>
        /// A list of the linked object; empty for an empty link.
        /// </summary>
        public IObjectList GetAsList()
        {
            // The list is typed by the end's declared type and holds the target only when there is
            // one.
            IObjectList result = Policy.VariableFactory.CreateTypedObjectList((IClass)StructuralFeature.Type_, false);
            IObjectInstance target = Target;
            if (target != null)
                result.Add(target);
            return result;
        }

        public override IElementCollection GetAsCollection()
        {
            return GetAsList();
        }

        private IObjectInstance EnsuredTarget()
        {
            IObjectInstance target = Target;
            if (target == null)
                throw new InvalidOperationException(StructuralFeature.Name + " links no object");
            return target;
        }

        public override bool IsEqual(IElement element)
        {
            if (element == null)
                return false;
            IObject other = ToIObject(element);
            IObjectInstance target = Target;
            // An empty link equals an element that is null-valued or that resolves to no object. A
            // set link equals only an element that resolves to the same object instance.
            if (target == null)
                return other == null || element.AsObject == null;
            return other != null && other.ObjectInstance == target;
        }

        public override void Assign(IElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            // A null value clears the link. Otherwise, the element is unwrapped, and the setter
            // applies all its checks, throwing for a value that is not an object.
            AsObject = element.AsObject == null ? null : (object)ToIObject(element);
        }
    }
}
