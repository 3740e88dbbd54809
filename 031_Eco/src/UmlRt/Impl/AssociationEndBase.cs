/*
 * Forms the shared base for the association-end kinds. It stores the owning association and the
 * opposite end, and reports the end's feature kind and UML class name. AssociationEndSpecialBase
 * adds fixed answers for ends built from another end, and takes their type from the owner of the
 * opposite end. So OppositeEnd must be assigned before Type_ or Class_ is read on those ends.
 */
using Eco.Interfaces;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
    public abstract class AssociationEndBase : StructuralFeature
    {
        /// <summary>
        /// Assigned through the Association property. AssociationClass dereferences it, so an end
        /// must have its association set before that property is read.
        /// </summary>
        private IAssociation m_Association;
        /// <summary>
        /// Assigned through OppositeEnd, including from AssociationEndNormal.SetAssociation and
        /// AssociationEndNormal.Ecoify, which cross-link the ends of an association class.
        /// </summary>
        private IAssociationEnd m_OppositeEnd;

        protected AssociationEndBase(UmlClass umlClass, string name)
            : base(umlClass, name)
        {
        }

        public abstract IClassifier Type_ { get; }

        public IClass AssociationClass
        {
            get { return m_Association.AssociationClass; }
        }

        public IClass Class_
        {
            // Yields null when the end's type is a classifier that is not an IClass.
            get { return Type_ as IClass; }
        }

        public IEcoAssociationEnd EcoAssociationEnd
        {
            // The cast succeeds only for subclasses that also implement IEcoAssociationEnd, as
            // AssociationEndNormal, AssociationEndInnerLink and AssociationEndToLinkObject do;
            // otherwise it throws InvalidCastException.
            get { return (IEcoAssociationEnd)this; }
        }

        public IEcoStructuralFeature EcoStructuralFeature
        {
            get { return (IEcoStructuralFeature)this; }
        }

        public override FeatureType FeatureType
        {
            get { return FeatureType.AssociationEnd; }
        }

        protected override string GetUmlClassName()
        {
            return "AssociationEnd";
        }

        #region Package access

        public IAssociation Association
        {
            get
            {
                return m_Association;
            }
            set
            {
                m_Association = value;
            }
        }

        public IAssociationEnd OppositeEnd
        {
            get
            {
                return m_OppositeEnd;
            }
            set
            {
                m_OppositeEnd = value;
            }
        }

        #endregion Package access
    }

    /// <summary>
    /// Base for ends derived from another end: they are never derived, never have an old value and
    /// have no association-class ends.
    /// </summary>
    public abstract class AssociationEndSpecialBase : AssociationEndBase
    {
        protected AssociationEndSpecialBase(UmlClass umlClass, string name)
            : base(umlClass, name)
        {
        }

        #region IAssociationEnd implementation

        public IAssociationEnd AssociationClassEndPointingAway
        {
            get { return null; }
        }

        public IAssociationEnd AssociationClassEndPointingHere
        {
            get { return null; }
        }

        public bool CanHaveOldValue
        {
            get { return false;}
        }

        public bool EncouragesOptimisticLockingOnDeletedOnly
        {
            get { return false; }    
        }

        public IAssociationEnd EndPointingToAssociationClass
        {
            get { return null; }
        }

        public bool IsDerived
        {
            get { return false; }
        }

        public override IClassifier Type_
        {
            // Requires OppositeEnd to be set, otherwise this read throws NullReferenceException.
            get { return OppositeEnd.Owner; }
        }
        #endregion
    }
}
