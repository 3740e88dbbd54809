using System;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// How the front side shows an association end with many links: the end and the factory of
    /// the adapter (the list object) made for it per object.
    /// </summary>
    public class MultAssociationEndFrontsidePolicy
    {
        private readonly IAssociationEnd m_AssociationEnd;
        private readonly IFrontsideAdapterFactory m_AdapterFactory;

        public MultAssociationEndFrontsidePolicy(IAssociationEnd associationEnd, IFrontsideAdapterFactory adapterFactory)
        {
            if (associationEnd == null)
                throw new ArgumentNullException("associationEnd");
            m_AssociationEnd = associationEnd;
            m_AdapterFactory = adapterFactory;
        }

        public IAssociationEnd AssociationEnd
        {
            get { return m_AssociationEnd; }
        }

        /// <summary>
        /// Makes the adapter of the end for the object of the locator.
        /// </summary>
        public object MakeAdapter(DefaultFrontsideLocator locator)
        {
            if (m_AdapterFactory == null)
                return locator.AsIObject().Properties[m_AssociationEnd];
            return m_AdapterFactory.Make(locator, this);
        }
    }
}
