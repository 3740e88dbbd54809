using System;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// How the front side shows an association end with many links; an
    /// <see cref="IFrontsideAdapterFactory"/> makes the adapter of such an end per object.
    /// </summary>
    public class MultAssociationEndFrontsidePolicy
    {
        private readonly IAssociationEnd m_AssociationEnd;

        public MultAssociationEndFrontsidePolicy(IAssociationEnd associationEnd)
        {
            if (associationEnd == null)
                throw new ArgumentNullException("associationEnd");
            m_AssociationEnd = associationEnd;
        }

        public IAssociationEnd AssociationEnd
        {
            get { return m_AssociationEnd; }
        }
    }
}
