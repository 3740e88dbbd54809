using System;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// How the front side shows a derived member; an <see cref="IFrontsideDerivedAdapterFactory"/>
    /// makes the adapter of such a member per object.
    /// </summary>
    public class DerivedMemberFrontsidePolicy
    {
        private readonly IStructuralFeature m_Member;

        public DerivedMemberFrontsidePolicy(IStructuralFeature member)
        {
            if (member == null)
                throw new ArgumentNullException("member");
            m_Member = member;
        }

        public IStructuralFeature Member
        {
            get { return m_Member; }
        }
    }
}
