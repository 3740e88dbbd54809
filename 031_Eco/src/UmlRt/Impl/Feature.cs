using System;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// A member of a class: attribute, association end or method. It belongs to the type system of
    /// its owning class.
    /// </summary>
    public abstract class Feature : UmlRtElementWithSystem
    {
        private readonly UmlClass m_Owner;
        private VisibilityKind m_Visibility = VisibilityKind.Public;
        private ScopeKind m_OwnerScope = ScopeKind.Instance;

        protected Feature(UmlClass owner, string name)
            : base(name, GetTypeSystem(owner))
        {
            m_Owner = owner;
        }

        private static IEcoTypeSystem GetTypeSystem(UmlClass owner)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            return owner.TypeSystem;
        }

        /// <summary>
        /// The class the feature is declared in.
        /// </summary>
        public IClassifier Owner
        {
            get { return m_Owner; }
        }

        public abstract FeatureType FeatureType { get; }

        public VisibilityKind Visibility
        {
            get { return m_Visibility; }
            set { m_Visibility = value; }
        }

        /// <summary>
        /// Instance for ordinary members, Classifier for static ones.
        /// </summary>
        public ScopeKind OwnerScope
        {
            get { return m_OwnerScope; }
            set { m_OwnerScope = value; }
        }
    }
}
