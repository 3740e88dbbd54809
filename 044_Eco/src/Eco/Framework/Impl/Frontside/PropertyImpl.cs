/*
 * Serves as the shared base of the member objects, holding the owner object and the feature. The
 * policy, locator and cache are read through from the owner. Subclasses supply AsObject, and
 * GetValue, SetValue, Assign, IsEqual, CloneValue and ToString all work through it. Change
 * notification uses the locator's publisher for the feature's index, which is fetched anew on each
 * use rather than stored. ReadOnly and CheckWritable decide whether a write may go ahead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Base of the members of an object representation. The value lives in the cache; the
    /// member's publisher is the one of its locator, so it is told of changes whoever makes them.
    /// </summary>
    public abstract class PropertyImpl : IProperty
    {
        private readonly ObjectContentImpl m_Owner;
        private readonly IStructuralFeature m_Feature;

        protected PropertyImpl(ObjectContentImpl owner, IStructuralFeature feature)
        {
            m_Owner = owner;
            m_Feature = feature;
        }

        internal ObjectContentImpl OwnerObject
        {
            get { return m_Owner; }
        }

        internal DefaultFrontsidePolicy Policy
        {
            get { return m_Owner.Policy; }
        }

        internal Locator Locator
        {
            get { return m_Owner.Locator; }
        }

        internal ICache Cache
        {
            get { return m_Owner.Cache; }
        }

        public IStructuralFeature StructuralFeature
        {
            get { return m_Feature; }
        }

        public IFeatured Owner
        {
            get { return m_Owner; }
        }

        public IElement AsElement
        {
            get { return this; }
        }

        public IElement Element
        {
            get { return this; }
        }

        public abstract object AsObject { get; set; }

        public virtual IClassifier UmlType
        {
            get { return m_Feature.Type_; }
        }

        public virtual ContentType ContentType
        {
            get { return ContentType.None; }
        }

        public bool Mutable
        {
            get { return true; }
        }

        /// <summary>
        /// Derived members that cannot be set back, and frozen members of objects that are not
        /// new, are read only.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                // A derived member is writable only when it is reverse derived; the frozen rule
                // below is not applied to derived members.
                if (m_Feature.IsDerived)
                    return !m_Feature.IsReverseDerived;
                // A frozen member stays writable only while its object's existence state is
                // Created, so it can be set while the object is new.
                return m_Feature.Changeability == ChangeableKind.Frozen
                    && Cache.GetExistenceState(Locator) != ExistenceState.Created;
            }
        }

        protected void CheckWritable()
        {
            // The read-only check comes first, so a read-only member of a deleted object reports
            // read-only rather than deleted.
            if (ReadOnly)
                throw new InvalidOperationException(m_Feature.Owner.Name + "." + m_Feature.Name + " is read only");
            if (m_Owner.Deleted)
                throw new InvalidOperationException("The object is deleted");
        }

        public IEcoServiceProvider ServiceProvider
        {
            get { return Policy.ServiceProvider; }
        }

        /// <summary>
        /// The value computed by the derived member manager.
        /// </summary>
        protected object DerivedValue()
        {
            IDerivedMemberManager manager = Policy.DerivedMemberManager;
            // Without a derived member manager, no derived value can be computed, so this throws.
            if (manager == null)
                throw new InvalidOperationException("The EcoSpace is not active");
            return manager.GetMemberValue(this);
        }

        public T GetValue<T>()
        {
            // GetValue tries conversions in order. A null value gives default(T). A value already
            // of type T is returned as is. An object representation is unwrapped to its AsObject.
            // An enum target goes through Enum.ToObject. Anything else goes through
            // Convert.ChangeType with the invariant culture. For example, a stored int 5 read as
            // GetValue<long>() reaches ChangeType and returns 5L.
            object value = AsObject;
            if (value == null)
                return default(T);
            if (value is T)
                return (T)value;
            IObjectInstance obj = value as IObjectInstance;
            if (obj != null && obj.AsObject is T)
                return (T)obj.AsObject;
            // A Nullable<X> is reduced to X, because Enum.ToObject and Convert.ChangeType need the
            // underlying type.
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
                return (T)Enum.ToObject(target, value);
            return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        public void SetValue<T>(T value)
        {
            AsObject = value;
        }

        public virtual IList<T> GetAsIList<T>()
        {
            throw new NotSupportedException(m_Feature.Name + " is not a collection");
        }

        public virtual IElementCollection GetAsCollection()
        {
            return null;
        }

        public IElement CloneValue(bool readOnly)
        {
            IVariableFactoryService factory = Policy.VariableFactory;
            // A read-only clone is a constant holding the current value. A writable clone is a
            // fresh variable filled through Assign, so it gets Assign's type conversion.
            if (readOnly)
                return factory.CreateConstant(UmlType, AsObject);
            IElement result = factory.CreateVariable(UmlType);
            result.Assign(this);
            return result;
        }

        public virtual bool IsEqual(IElement element)
        {
            if (element == null)
                return false;
            // The static Equals treats two null values as equal.
            return Equals(AsObject, element.AsObject);
        }

        public int GetIsEqualHashCode()
        {
            object value = AsObject;
            // This agrees with IsEqual: a null value hashes to 0, and equal values give equal
            // hashes.
            return value == null ? 0 : value.GetHashCode();
        }

        public virtual void Assign(IElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            object value = element.AsObject;
            // The value is converted only when both types are known and they differ. Values whose
            // source type is a class are passed unchanged.
            if (value != null && element.UmlType != null && UmlType != null && element.UmlType != UmlType
                && element.UmlType.ClassifierType != ClassifierType.Class)
                value = element.UmlType.ConvertAsObject(value, UmlType);
            AsObject = value;
        }

        private Publisher Publisher
        {
            get
            {
                CacheLocator l = Locator as CacheLocator;
                // A locator that is not a CacheLocator has no publisher. In that case,
                // subscriptions, ValueChanged handlers and SendChanged all do nothing.
                return l == null ? null : l.GetPublisher(m_Feature.IndexInAllStructuralFeatures, true);
            }
        }

        public void SubscribeToValue(ISubscriber subscriber)
        {
            Publisher p = Publisher;
            if (p != null)
                p.AddSubscription(subscriber);
        }

        /// <summary>
        /// Subscribes the ambient subscriber (of the auto subscription service) to the value.
        /// </summary>
        protected void AutoSubscribe()
        {
            IAutoSubscriptionService service = Policy.AutoSubscriptionService;
            // Nothing is subscribed when there is no auto subscription service or no active
            // subscriber.
            ISubscriber subscriber = service == null ? null : service.ActiveSubscriber;
            if (subscriber != null)
                SubscribeToValue(subscriber);
        }

        public event EventHandler ValueChanged
        {
            add
            {
                Publisher p = Publisher;
                if (p != null)
                    p.Event += value;
            }
            remove
            {
                Publisher p = Publisher;
                if (p != null)
                    p.Event -= value;
            }
        }

        /// <summary>
        /// Tells the subscribers that the value changed, as when a derived value was invalidated.
        /// </summary>
        internal void SendChanged()
        {
            Publisher p = Publisher;
            if (p != null)
                p.Send(m_Owner, EventArgs.Empty);
        }

        public override string ToString()
        {
            object value = AsObject;
            // A null value is shown as an empty string.
            return value == null ? string.Empty : value.ToString();
        }
    }
}
