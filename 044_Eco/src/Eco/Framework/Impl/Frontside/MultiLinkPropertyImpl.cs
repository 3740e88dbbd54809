/*
 * Exposes an association end with many objects both as a property and as an IObjectList. Every
 * read goes through Locators(), which turns a derived value into locators, or else ensures the
 * member is fetched and takes the cached locator list. Every change passes CheckChangeable, then
 * asks the policy to add, remove or move a link from this object's locator along End. Elements are
 * handed out through Policy.IObjectForLocator, and enumeration can hide deleted objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// An association end with many objects: the member and the list of the objects linked to.
    /// Adding and removing also changes the other end.
    /// </summary>
    public sealed class MultiLinkPropertyImpl : PropertyImpl, IObjectList
    {
        /// <summary>
        /// When true, enumeration skips locators the cache no longer holds or marks Deleted; Count,
        /// the indexer, IndexOf and Contains use the unfiltered list.
        /// </summary>
        private bool m_RemoveDeletedObjects = true;

        internal MultiLinkPropertyImpl(ObjectContentImpl owner, IStructuralFeature feature) : base(owner, feature)
        {
        }

        private IAssociationEnd End
        {
            // The feature must be an association end; any other kind makes this cast throw
            // InvalidCastException.
            get { return (IAssociationEnd)StructuralFeature; }
        }

        /// <summary>
        /// The locators of the objects linked to, in order.
        /// </summary>
        private IList<Locator> Locators()
        {
            AutoSubscribe();
            if (StructuralFeature.IsDerived)
            {
                List<Locator> result = new List<Locator>();
                // A derived value that is not enumerable gives an empty list, and items without a
                // locator in this EcoSpace are dropped.
                IEnumerable items = DerivedValue() as IEnumerable;
                if (items != null)
                    foreach (object item in items)
                    {
                        IObject obj = SingleLinkPropertyImpl.ToIObject(item);
                        Locator l = obj == null ? null : Policy.LocatorForIObject(obj);
                        if (l != null)
                            result.Add(l);
                    }
                return result;
            }
            Policy.EnsureFetched(Locator, StructuralFeature);
            // When the cache holds no locator list, a new empty list is returned that the cache
            // does not keep.
            return Cache.GetCurrentValue(Locator, StructuralFeature) as IList<Locator> ?? new List<Locator>();
        }

        private Locator ToLocator(object value)
        {
            // Three checks run in order: the value must be an object, its class must conform to
            // the element class, and the policy must know its locator.
            IObject obj = SingleLinkPropertyImpl.ToIObject(value);
            if (obj == null)
                throw new ArgumentException("The value is no object of the EcoSpace", "value");
            if (!obj.UmlClass.ConformsTo(UmlClass))
                throw new ArgumentException(obj.UmlClass.Name + " does not conform to " + UmlClass.Name, "value");
            Locator l = Policy.LocatorForIObject(obj);
            if (l == null)
                throw new ArgumentException("The object belongs to another EcoSpace", "value");
            return l;
        }

        private void CheckChangeable()
        {
            CheckWritable();
            if (StructuralFeature.IsDerived)
                throw new InvalidOperationException(StructuralFeature.Name + " is derived");
        }

        public override ContentType ContentType
        {
            get { return ContentType.ObjectList; }
        }

        public override IClassifier UmlType
        {
            get { return UmlCollectionType; }
        }

        public ICollectionType UmlCollectionType
        {
            get
            {
                // The type is either the collection type itself or a class whose CollectionType
                // supplies it.
                ICollectionType collection = StructuralFeature.Type_ as ICollectionType;
                return collection ?? StructuralFeature.Type_.CollectionType;
            }
        }

        public IClass UmlClass
        {
            get
            {
                // The element class is the type when that is a class, else the collection's
                // element type, and null when neither is a class.
                IClass c = StructuralFeature.Type_ as IClass;
                if (c == null && StructuralFeature.Type_ is ICollectionType)
                    c = ((ICollectionType)StructuralFeature.Type_).ElementType as IClass;
                return c;
            }
        }

        /// <summary>
        /// The list itself; setting it replaces the objects linked to by those of the value.
        /// </summary>
        public override object AsObject
        {
            get
            {
                AutoSubscribe();
                return this;
            }
            set
            {
                // All items are converted before any link changes, so a bad item throws with the
                // list untouched. Then unwanted links are removed, and every wanted object is
                // passed to AddLink at its position, including those already linked. For current
                // [A,B,C] and value [C,A], B is removed, then C is added at 0 and A at 1. A null
                // value clears the list; a value that is not enumerable throws.
                CheckChangeable();
                List<Locator> wanted = new List<Locator>();
                IEnumerable items = value as IEnumerable;
                if (value != null && items == null)
                    throw new ArgumentException("The value is no list", "value");
                if (items != null)
                    foreach (object item in items)
                        wanted.Add(ToLocator(item));
                // The loop runs over a copy, so removing links cannot disturb the iteration over
                // the list Locators() returned.
                foreach (Locator l in new List<Locator>(Locators()))
                    if (!wanted.Contains(l))
                        Policy.RemoveLink(Locator, End, l);
                for (int i = 0; i < wanted.Count; i++)
                    Policy.AddLink(Locator, End, wanted[i], i);
            }
        }

        public override IElementCollection GetAsCollection()
        {
            return this;
        }

        public override IList<T> GetAsIList<T>()
        {
            // Built from the enumerator, so it follows the deleted-object filter; each element is
            // the generated instance when that is a T, else the instance cast to T.
            List<T> result = new List<T>();
            foreach (IObjectInstance obj in this)
            {
                object value = obj.AsObject;
                result.Add(value is T ? (T)value : (T)(object)obj);
            }
            return result;
        }

        public override bool IsEqual(IElement element)
        {
            IElementCollection other = element == null ? null : element.GetAsCollection();
            if (other == null)
                return false;
            // Equal means the same objects in the same order, compared position by position
            // through their locators, so [A,B] differs from [B,A].
            IList<Locator> mine = Locators();
            if (other.Count != mine.Count)
                return false;
            for (int i = 0; i < mine.Count; i++)
            {
                IObject obj = SingleLinkPropertyImpl.ToIObject(other[i]);
                if (obj == null || Policy.LocatorForIObject(obj) != mine[i])
                    return false;
            }
            return true;
        }

        public override void Assign(IElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");
            // Assigning reuses the setter with the other element's collection, including its
            // checks and link changes.
            AsObject = element.GetAsCollection();
        }

        // IObjectList

        public int Count
        {
            get { return Locators().Count; }
        }

        public IObjectInstance this[int index]
        {
            get { return Policy.IObjectForLocator(Locators()[index]); }
            set
            {
                CheckChangeable();
                Locator l = ToLocator(value);
                Locator old = Locators()[index];
                // Setting the same object changes nothing. Otherwise the old object's link is
                // removed and the new one is added at the same index: setting [1] of [A,B,C] to D
                // removes B and adds D at 1.
                if (old == l)
                    return;
                Policy.RemoveLink(Locator, End, old);
                Policy.AddLink(Locator, End, l, index);
            }
        }

        IElement IElementCollection.this[int index]
        {
            get { return this[index]; }
            set { this[index] = SingleLinkPropertyImpl.ToIObject(value).ObjectInstance; }
        }

        public IObjectInstance InternalGet(int index)
        {
            return this[index];
        }

        public void Add(IObject value)
        {
            CheckChangeable();
            // Index -1 is passed here, while Insert gives an explicit position.
            Policy.AddLink(Locator, End, ToLocator(value), -1);
        }

        public void Add(IEcoObject value)
        {
            Add(value == null ? null : (IObject)value.AsIObject());
        }

        void IElementCollection.Add(IElement value)
        {
            Add(SingleLinkPropertyImpl.ToIObject(value));
        }

        public void Insert(int index, IObject value)
        {
            CheckChangeable();
            Locator l = ToLocator(value);
            IList<Locator> list = Locators();
            int old = list.IndexOf(l);
            // An object already linked is moved, not added twice. When it sits before the target,
            // the target drops by one, because taking it out shifts later items down. In
            // [A,B,C,D], Insert(3, A) moves A from 0 to 2, before D.
            if (old >= 0)
                Policy.MoveLink(Locator, End, old, old < index ? index - 1 : index);
            else
                Policy.AddLink(Locator, End, l, index);
        }

        void IElementCollection.Insert(int index, IElement value)
        {
            Insert(index, SingleLinkPropertyImpl.ToIObject(value));
        }

        public void Remove(IObject value)
        {
            CheckChangeable();
            Policy.RemoveLink(Locator, End, ToLocator(value));
        }

        public void RemoveAt(int index)
        {
            CheckChangeable();
            // The index refers to the unfiltered list, so it may name a deleted object that
            // enumeration hides.
            Policy.RemoveLink(Locator, End, Locators()[index]);
        }

        public void Clear()
        {
            CheckChangeable();
            // Removes one link per object, iterating a copy for the same reason as the setter.
            foreach (Locator l in new List<Locator>(Locators()))
                Policy.RemoveLink(Locator, End, l);
        }

        public bool Contains(IObject value)
        {
            // Unlike Add and Remove, a value that is not an object of this EcoSpace gives false
            // here and -1 in IndexOf instead of throwing.
            IObject obj = SingleLinkPropertyImpl.ToIObject(value);
            Locator l = obj == null ? null : Policy.LocatorForIObject(obj);
            return l != null && Locators().Contains(l);
        }

        public int IndexOf(IObject value)
        {
            IObject obj = SingleLinkPropertyImpl.ToIObject(value);
            Locator l = obj == null ? null : Policy.LocatorForIObject(obj);
            return l == null ? -1 : Locators().IndexOf(l);
        }

        int IElementCollection.IndexOf(IElement value)
        {
            return IndexOf(SingleLinkPropertyImpl.ToIObject(value));
        }

        public bool RemoveDeletedObjects
        {
            get { return m_RemoveDeletedObjects; }
            set { m_RemoveDeletedObjects = value; }
        }

        public bool SupportsAddNew
        {
            // New objects need a writable, non-derived end whose element class is known and not
            // abstract.
            get { return !ReadOnly && !StructuralFeature.IsDerived && UmlClass != null && !UmlClass.IsAbstract; }
        }

        public IElement AddNew()
        {
            if (!SupportsAddNew)
                throw new InvalidOperationException("Cannot add new objects to " + StructuralFeature.Name);
            // The new object is linked through Add, so it passes the same checks as any other
            // added object.
            IObjectInstance obj = Policy.CreateNewObject(UmlClass);
            Add(obj);
            return obj;
        }

        public void EnsureRange(int fromIndex, int toIndex)
        {
            // Each Ensure method loads the whole list through Locators(), which fetches the stored
            // member or evaluates the derived one.
            Locators();
        }

        public void EnsureIdsOnly()
        {
            Locators();
        }

        public void EnsureObjects()
        {
            Locators();
        }

        /// <summary>
        /// The objects the listed objects link to through the member.
        /// </summary>
        public IObjectList EnsureRelatedObjects(string memberName)
        {
            IStructuralFeature feature = UmlClass.AllStructuralFeatures.GetItemByName(memberName);
            if (feature == null)
                throw new ArgumentException(memberName + " is no member of " + UmlClass.Name, "memberName");
            // When the member's type is not a class, as with a collection type, the result list is
            // typed with the root class.
            IClass resultClass = feature.Type_ as IClass ?? TypeSystemRootClass();
            IObjectList result = Policy.VariableFactory.CreateTypedObjectList(resultClass, false);
            // Related objects are gathered in order without duplicates: a many-valued member adds
            // its list, a single-valued one adds its value.
            foreach (IObjectInstance obj in this)
            {
                IProperty p = obj.Properties[feature];
                IObjectList list = p as IObjectList;
                if (list != null)
                {
                    foreach (IObjectInstance related in list)
                        if (!result.Contains(related))
                            result.Add(related);
                }
                else
                {
                    IObject related = SingleLinkPropertyImpl.ToIObject(p.AsObject);
                    if (related != null && !result.Contains(related))
                        result.Add(related);
                }
            }
            return result;
        }

        private IClass TypeSystemRootClass()
        {
            return Policy.TypeSystem.PredefinedTypes.RootClassType;
        }

        public IObjectList GetAsList()
        {
            IObjectList result = Policy.VariableFactory.CreateTypedObjectList(UmlClass, true);
            foreach (IObjectInstance obj in this)
                result.Add(obj);
            return result;
        }

        // ICollection, IEnumerable

        public void CopyTo(Array array, int index)
        {
            foreach (IObjectInstance obj in this)
                array.SetValue(obj, index++);
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public IEnumerator<IObjectInstance> GetEnumerator()
        {
            foreach (Locator l in Locators())
            {
                // Contains is checked first, so the existence state is only asked of locators the
                // cache still holds.
                if (m_RemoveDeletedObjects && (!Cache.Contains(l) || Cache.GetExistenceState(l) == Eco.DataRepresentation.ExistenceState.Deleted))
                    continue;
                yield return Policy.IObjectForLocator(l);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
