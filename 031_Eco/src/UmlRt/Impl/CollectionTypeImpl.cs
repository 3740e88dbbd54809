/*
 * Describes a collection type in the model's type system. Its element classifier drives
 * conformance, subtyping, common-type lookup and value conversion. Conversion copies a source
 * collection, element by element, into a new array of the target element's runtime type. A
 * CollectionKinds instance built in the constructor supplies bag, set, sequence and ordered-set
 * adapters that all wrap this same collection type.
 */
using System;
using System.Collections.Generic;
using Eco.Interfaces;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Support;

namespace Eco.UmlRt.Impl
{
    public sealed class CollectionTypeImpl : SimpleUmlRtElementWithSystem, IEcoClassifier, ICollectionType, IDataType, IClassifier, IModelElement
    {
        private readonly ICollectionKinds m_CollectionKinds;
        private readonly IClassifier m_ListElementTypeInfo;

        /// <summary>
        /// Create a collection from an underlying type. Note this could, strictly speaking,
        /// be a parameterized type as well.
        /// </summary>
        public CollectionTypeImpl(IClassifier ListElementTypeInfo, IEcoTypeSystem SystemTypeInfo)
            : base("Collection(" + (ListElementTypeInfo == null ? "" : ListElementTypeInfo.Name) + ")", SystemTypeInfo)
        {
            // The base name was built as Collection(elementName), e.g. Collection(Integer), or as
            // Collection() when the element type is null.
            m_ListElementTypeInfo = ListElementTypeInfo;
            // Passing this lets every kind adapter wrap the same collection type.
            m_CollectionKinds = new CollectionKinds(this);
        }

        /// <summary>
        /// Conformance is covariant in the element type: a collection conforms to another
        /// collection when its element type conforms. Any non-collection gives false.
        /// </summary>
        public bool ConformsTo(IClassifier compareElement)
        {
            if (compareElement.ClassifierType == ClassifierType.Collection)
                return this.ElementType.ConformsTo(((ICollectionType)compareElement).ElementType);
            else
                return false;
        }

        public object ConvertAsObject(object value, IClassifier toType)
        {
            if (toType == null)
                throw new ArgumentNullException("toType");
            // Values already of the target type are returned unchanged, and so are collections
            // whose element type is a class.
            if (this.IsSame(toType) || ElementType.ClassifierType == ClassifierType.Class)
                return value;
            if (!ConformsTo(toType))
                throw new ArgumentNonConformException(Name, toType.Name);
            System.Collections.ICollection sourceCollection = value as System.Collections.ICollection;
            // ConformsTo returned true only for a classifier of collection type, which is why this
            // cast is expected to succeed.
            IClassifier destElemType = ((ICollectionType)toType).ElementType;
            if (sourceCollection == null)
                throw new ArgumentException(string.Format(InterfacesStringRes.sArgumentNotICollection, value), "value");
            // The target is a new array of the target element's ObjectType with the same count, and each
            // element is converted to the target element type.
            Array destCollection = Array.CreateInstance(destElemType.ObjectType, sourceCollection.Count);
            System.Collections.IEnumerator SourceEnumerator = sourceCollection.GetEnumerator();
            int i = 0;
            // Each source element is converted on its own and placed at the same position; for
            // example, index 2 of a three-element source fills slot 2 of the three-slot array.
            while (SourceEnumerator.MoveNext())
                destCollection.SetValue(ElementType.ConvertAsObject(SourceEnumerator.Current, destElemType), i++);
            return destCollection;
        }


        public IClassifier ElementType
        {
            get { return m_ListElementTypeInfo; }
        }

        public IClassifier ListElementTypeInfo
        {
            get { return m_ListElementTypeInfo; }
        }

        public ClassifierType ClassifierType
        {
            get { return ClassifierType.Collection; }
        }

        public ICollectionKinds CollectionKinds
        {
            get { return m_CollectionKinds; }
        }

        /// <summary>
        /// No collection type is offered for a collection, so a collection of collections is not
        /// built through this property.
        /// </summary>
        public ICollectionType CollectionType
        {
            get { return null; }
        }

        public IEcoClassifier EcoClassifier
        {
            get { return this; }
        }

        public IFeatureCollection Features
        {
            get { return StructuralFeatureCollection.Empty; }
        }

        public bool IsAbstract
        {
            get { return false; }
        }

        public CollectionTypeKind Kind
        {
            get { return CollectionTypeKind.Collection; }
        }

        public Type ObjectType
        {
            get
            {
                // For an element whose ObjectType is int this yields int[]. A null element
                // ObjectType yields null.
                if (m_ListElementTypeInfo.ObjectType == null)
                    return null;
                else
                // return a type that accepts setting arrays with element type of "ListElementType"
                    return Array.CreateInstance(m_ListElementTypeInfo.ObjectType, 0).GetType();
            }
        }

        public IClassifierCollection SubTypes
        {
            get { return ClassCollection.Empty; }
        }

        public IClassifierCollection SuperTypes
        {
            get { return ClassCollection.Empty; }
        }

        /// <summary>
        /// Same rule as ConformsTo, but using IsA on the element types.
        /// </summary>
        public bool IsA(IClassifier classifier)
        {
            if (classifier.ClassifierType == ClassifierType.Collection)
                return ElementType.IsA(((ICollectionType)classifier).ElementType);
            else
                return false;
        }

        /// <summary>
        /// Null or non-collection arguments yield null. Otherwise the result is the collection type
        /// of the common element type, or null when the element types have none.
        /// </summary>
        public IClassifier LeastCommonType(IClassifier classifier)
        {
            if ((classifier == null) || (classifier.ClassifierType != ClassifierType.Collection))
                return null;
            else
            {
                IClassifier common = ElementType.LeastCommonType(((ICollectionType)classifier).ElementType);
                return common == null ? null : common.CollectionType;
            }
        }
    }

    /// <summary>
    /// Created once per collection type. The four adapters are built eagerly, and each wraps the
    /// same base type.
    /// </summary>
    internal sealed class CollectionKinds : ICollectionKinds
    {
        private IBagType m_BagType;
        private ICollectionType m_BaseType;
        private IOrderedSetType m_OrderedSetType;
        private ISequenceType m_SequenceType;
        private ISetType m_SetType;

        public CollectionKinds(ICollectionType baseType)
        {
            m_BaseType = baseType;
            m_BagType = new BagTypeAdapter(baseType);
            m_SetType = new SetTypeAdapter(baseType);
            m_SequenceType = new SequenceTypeAdapter(baseType);
            m_OrderedSetType = new OrderedSetTypeAdapter(baseType);
        }

        public ICollectionType CollectionType
        {
            get { return m_BaseType; }
        }

        public IBagType BagType
        {
            get { return m_BagType; }
        }

        public ISetType SetType
        {
            get { return m_SetType; }
        }

        public ISequenceType SequenceType
        {
            get { return m_SequenceType; }
        }

        public IOrderedSetType OrderedSetType
        {
            get { return m_OrderedSetType; }
        }
    }
}
