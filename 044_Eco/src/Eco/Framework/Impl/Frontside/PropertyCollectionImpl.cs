/*
 * Creates the member objects of one object representation on first request and keeps them in an
 * array, one slot per structural feature of the owner's class. The array slot is the feature's
 * IndexInAllStructuralFeatures. All three indexers and TryGetName go through Get. Get checks that
 * the feature belongs to the class, then builds an attribute, single-link or multi-link member,
 * depending on whether the feature is an association end and on its multiplicity.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// The members of an object representation, made on first use, by index in
    /// AllStructuralFeatures of the class.
    /// </summary>
    public sealed class PropertyCollectionImpl : IPropertyCollection
    {
        private readonly ObjectContentImpl m_Owner;
        private readonly PropertyImpl[] m_Properties;

        internal PropertyCollectionImpl(ObjectContentImpl owner)
        {
            m_Owner = owner;
            // The size is fixed once, from the class's feature count. Every slot starts null; for
            // example, a class with 5 features gets 5 empty slots.
            m_Properties = new PropertyImpl[owner.UmlClass.AllStructuralFeatures.Count];
        }

        public int Count
        {
            get { return m_Properties.Length; }
        }

        public IProperty this[int index]
        {
            get
            {
                // The range is checked here, so a bad index throws ArgumentOutOfRangeException
                // naming "index" before any feature lookup.
                if (index < 0 || index >= m_Properties.Length)
                    throw new ArgumentOutOfRangeException("index");
                return Get(m_Owner.UmlClass.AllStructuralFeatures[index]);
            }
        }

        public IProperty this[string name]
        {
            get
            {
                IProperty result = TryGetName(name);
                // A null result from TryGetName means no feature has that name; this indexer turns
                // that into an ArgumentException, whereas TryGetName itself returns null.
                if (result == null)
                    throw new ArgumentException(name + " is no member of " + m_Owner.UmlClass.Name, "name");
                return result;
            }
        }

        public IProperty this[IStructuralFeature feature]
        {
            get { return Get(feature); }
        }

        public IProperty TryGetName(string name)
        {
            IStructuralFeature feature = m_Owner.UmlClass.AllStructuralFeatures.GetItemByName(name);
            // An unknown name yields null rather than an exception.
            return feature == null ? null : Get(feature);
        }

        internal PropertyImpl Get(IStructuralFeature feature)
        {
            if (feature == null)
                throw new ArgumentNullException("feature");
            // A feature from an unrelated class is rejected here, before its index is used on this
            // array.
            if (!DefaultFrontsidePolicy.IsMemberOf(m_Owner.UmlClass, feature))
                throw new ArgumentException(feature.Name + " is no member of " + m_Owner.UmlClass.Name, "feature");
            int index = feature.IndexInAllStructuralFeatures;
            PropertyImpl result = m_Properties[index];
            if (result == null)
            {
                // A feature that is not an association end becomes an attribute. An end with
                // single multiplicity becomes a single link, and any other end becomes a multi
                // link.
                IAssociationEnd end = feature as IAssociationEnd;
                if (end == null)
                    result = new AttributePropertyImpl(m_Owner, feature);
                else if (end.Multiplicity.IsSingle)
                    result = new SingleLinkPropertyImpl(m_Owner, feature);
                else
                    result = new MultiLinkPropertyImpl(m_Owner, feature);
                // The member is stored, so later calls for the same feature return this same
                // instance.
                m_Properties[index] = result;
            }
            return result;
        }
    }
}
