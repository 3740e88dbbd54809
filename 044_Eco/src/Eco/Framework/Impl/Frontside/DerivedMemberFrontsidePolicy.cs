using System;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// How the front side shows a derived member: the member and the factory of the adapter made
    /// for it per object.
    /// </summary>
    public class DerivedMemberFrontsidePolicy
    {
        private readonly IStructuralFeature m_Member;
        private readonly IFrontsideDerivedAdapterFactory m_AdapterFactory;

        public DerivedMemberFrontsidePolicy(IStructuralFeature member, IFrontsideDerivedAdapterFactory adapterFactory)
        {
            if (member == null)
                throw new ArgumentNullException("member");
            m_Member = member;
            m_AdapterFactory = adapterFactory;
        }

        public IStructuralFeature Member
        {
            get { return m_Member; }
        }

        /// <summary>
        /// Makes the adapter of the member for the object of the locator.
        /// </summary>
        public object MakeAdapter(DefaultFrontsideLocator locator)
        {
            if (m_AdapterFactory == null)
                return locator.AsIObject().Properties[m_Member];
            return m_AdapterFactory.Make(locator, this);
        }
    }
}
