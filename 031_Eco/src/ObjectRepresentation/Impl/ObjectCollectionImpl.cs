/*
 * Base class for lists of model objects. The constructor rejects element types that are not
 * classes, and value changes go to subscribers through a publisher that is created lazily. Typed
 * IObjectList calls that take IObject or IEcoObject are routed to the untyped collection members,
 * which are given object instances. Enumeration, indexed reads and GetAsList call AutoSubscribe
 * first. Loading of objects and related objects goes to the persistence service found through the
 * first element's service provider, so an empty list fetches nothing.
 */
using Eco.Services;

namespace Eco.ObjectRepresentation.Impl
{
    using System;
    using System.Collections;
    using Eco.UmlRt;
    using Eco.Subscription;
    using Eco.Interfaces;


    public abstract class ObjectCollectionImpl : ElementCollectionImpl, IObjectList
    {
        /// <summary>
        /// Stays null until the first SubscribeToValue; until then ValueChanged sends nothing.
        /// </summary>
        private Publisher m_Publisher;

        public abstract bool RemoveDeletedObjects { get; set; }


        protected IObjectFactoryService ObjectFactoryService
        {
            get { return ElementImplContext.ObjectFactoryService; }
        }


        public override IEnumerator GetEnumerator()
        {
            AutoSubscribe();

            return ObjectListHelper.GetObjectListEnumerator(this);
        }


        #region Constructor

        protected ObjectCollectionImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, object initialValue) : base(elementImplContext, umlCollectionType, initialValue)
        {
            // A null collection type passes this check; otherwise the element type must be a
            // class, so a collection of a data type throws ArgumentException.
            if (umlCollectionType != null && umlCollectionType.ElementType.ClassifierType != ClassifierType.Class)
                throw new ArgumentException(InterfacesStringRes.sMustBeACollectionType);
        }


        protected ObjectCollectionImpl(IElementImplContext elementImplContext, ObjectCollectionImpl value) : base(elementImplContext, value)
        {
        }

        #endregion


        public override void SubscribeToValue(ISubscriber subscriber)
        {
            if (m_Publisher == null)
                m_Publisher = new Publisher();

            m_Publisher.AddSubscription(subscriber);
        }


        protected override void ValueChanged()
        {
            if (m_Publisher != null)
                m_Publisher.Send(this, new ElementChangedEventArgs(this));
        }


        /// <summary>
        /// Both clones keep this element context and copy this collection through the copy
        /// constructor.
        /// </summary>
        protected override IElement CloneToConstantImpl()
        {
            return new ObjectCollectionConstantImpl(ElementImplContext, this);
        }

        protected override IElement CloneToVariableImpl()
        {
            return new ObjectCollectionVariableImpl(ElementImplContext, this);
        }


        public IClass UmlClass
        {
            get 
            {
                // Null both when there is no collection type and when the element type is not an
                // IClass.
                if (UmlCollectionType == null)
                    return null;
                else
                    return UmlCollectionType.ElementType as IClass;
            }
        }


        #region IForwarder Members

        public override ContentType ContentType
        {
            get { return ContentType.ObjectList; }
        }


        public override IElement AddNew()
        {
            // Returns the object made by the object factory for UmlClass; this method itself does
            // not call Add with it.
            if (SupportsAddNew)
                return ObjectFactoryService.CreateNewObject(UmlClass);
            else
                throw new NotSupportedException();
        }


        void IObjectList.Add(IObject value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // The object is unwrapped to its ObjectInstance before being passed to the untyped
            // Add.
            Add(value.ObjectInstance);
        }


        /// <summary>
        /// Adds the object instance the model object stands for.
        /// </summary>
        void IObjectList.Add(IEcoObject value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Add(value.AsIObject());
        }


        System.Collections.Generic.IEnumerator<IObjectInstance> System.Collections.Generic.IEnumerable<IObjectInstance>.GetEnumerator()
        {
            AutoSubscribe();

            return ObjectListHelper.GetObjectListEnumerator(this);
        }


        bool IObjectList.Contains(IObject value)
        {
            // Unlike Add, IndexOf and Insert, this passes the IObject through unchanged, without a
            // null check or unwrapping; Remove below does the same.
            return Contains(value);
        }


        int IObjectList.IndexOf(IObject value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return IndexOf(value.ObjectInstance);
        }


        void IObjectList.Insert(int index, IObject value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Insert(index, value.ObjectInstance);
        }


        void IObjectList.Remove(IObject value)
        {
            Remove(value);
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        void IObjectList.EnsureIdsOnly()
        {
        }

        void IObjectList.EnsureObjects()
        {
            // Asks for the whole list; on an empty list the range would be 0 to -1, but
            // EnsureRange does nothing when Count is 0.
            EnsureRange(     0,     Count - 1     );
        }

        IObjectList IObjectList.EnsureRelatedObjects(string memberName)
        {
            // The first element's service provider supplies the persistence service, which loads
            // the member for the whole list.
            if (Count > 0)
            {
                IObject firstObject = InternalGetByIndex(0) as IObject;
                IPersistenceService persistenceService = firstObject.ServiceProvider.GetEcoService(typeof(IPersistenceService)) as IPersistenceService;
                return persistenceService.EnsureRelatedObjects(this, memberName);
            }
            else
            {
                // With no elements, an empty list is built instead. If memberName names an
                // association end, the list is typed to that end's class; any other name, such as
                // an attribute, gives an untyped list.
                IAssociationEnd associationEnd = UmlClass.AllStructuralFeatures.GetItemByName(memberName) as IAssociationEnd;
                if (associationEnd != null)
                    return ElementImplContext.VariableFactoryService.CreateTypedObjectList(associationEnd.Type_ as IClass, false);
                else
                    return ElementImplContext.VariableFactoryService.CreateUntypedObjectList(false);
            }
        }

        public override void EnsureRange(int fromIndex, int toIndex)
        {
            if (Count > 0)
            {
                IObject firstObject = InternalGetByIndex(0) as IObject;
                IPersistenceService persistenceService = firstObject.ServiceProvider.GetEcoService(typeof(IPersistenceService)) as IPersistenceService;
                // Nothing is loaded for an empty list, whatever indexes are passed.
                persistenceService.EnsureRange(this, fromIndex, toIndex);
            }
        }


        IObjectList IObjectContainer.GetAsList()
        {
            AutoSubscribe();

            return this; 
        }


        protected override IElement GetByIndex(int index)
        {
            AutoSubscribe();
            // The stored element is cast to IObject so its instance can be given to the page
            // fetch.
            IObject element = base.GetByIndex(index) as IObject;
            // Makes sure the page holding this instance is fetched before the element is returned.
            ObjectListHelper.EnsureFetchedPage(this, element.ObjectInstance);
            return element;
        }


        IObjectInstance IObjectList.InternalGet(int index)
        {
            AutoSubscribe();

            // Skips the page fetch done by GetByIndex and returns the stored item cast to
            // IObjectInstance, or null if the cast fails.
            return InternalGetByIndex(index) as IObjectInstance;
        }


        IObjectInstance IObjectList.this[int index]
        {
            // Goes through GetByIndex, so reads through this indexer subscribe and fetch the page.
            get { return (IObjectInstance)GetByIndex(index); }
            set 
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                // Stores the unwrapped instance through the class's own indexer.
                this[index] = value.ObjectInstance; 
            }
        }
        
        #endregion
    }
}
