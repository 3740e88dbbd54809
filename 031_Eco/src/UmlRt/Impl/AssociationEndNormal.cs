/*
 * Represents an association end declared in the model, which registers itself with its owning
 * class when constructed. SetAssociation binds it to its association and opposite end and fixes
 * the class of the opposite end. Ecoify then derives the delete action, default region mode, fetch
 * strategy, persistence and storage placement from aggregation, multiplicity and tagged values.
 * Getters of those derived values call EnsureEcoified first. For an association class, Ecoify also
 * wires the link-object ends found in the association class and in the owner's feature list.
 */
using System;
using System.Text;
using Eco.Support;
using Eco.Interfaces;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
    public sealed class AssociationEndNormal : AssociationEndBase, IEcoAssociationEnd, IAssociationEnd, IEcoStructuralFeature, IStructuralFeature, IFeature, IModelElement
    {
        private AggregationKind m_Aggregation;
        private IAssociationEnd m_AssociationClassEndPointingAway = null;
        private IAssociationEnd m_AssociationClassEndPointingHere = null;
        /// <summary>
        /// Type of the far end. It is set either by the ClassOfOppositeEnd setter or by
        /// SetAssociation, which rejects a different value once one is set.
        /// </summary>
        private IClassifier m_ClassOfOppositeEnd;
        /// <summary>
        /// Like m_DeleteAction, m_IsDelayedFetch, m_IsDerived, m_IsStoredInObject,
        /// m_LinkFetchStrategy, m_MemberPersistent and the three association-class end fields, this
        /// is computed only by Ecoify.
        /// </summary>
        private AssociationEndDefaultRegionMode m_DefaultRegionMode;
        private DeleteAction m_DeleteAction;
        private IAssociationEnd m_EndPointingToAssociationClass = null;
        private bool m_IsDelayedFetch = false;
        private bool m_IsDerived = false;
        private bool m_IsNavigable = false;
        private bool m_IsStoredInObject = false;
        private LinkFetchStrategy m_LinkFetchStrategy;
        private bool m_MemberPersistent;
        private OrderingKind m_Ordering = OrderingKind.Unordered;

        #region Construction
        public AssociationEndNormal(UmlClass umlClass, string name)
            : base(umlClass, name)
        {
            // Registering here means the end appears among the owner's features as soon as it is
            // built.
            umlClass.AddFeature(this);
        }
        #endregion Construction

        public override IClassifier Type_
        {
            get { return m_ClassOfOppositeEnd; }
        }
        #region IAssociationEnd Members

        public IClassifier ClassOfOppositeEnd
        {
            get { return m_ClassOfOppositeEnd; }
            set { m_ClassOfOppositeEnd = value; }
        }

        public bool CanHaveOldValue
        {
            get { return Persistent; }
        }

        public bool IsNavigable
        {
            get { return m_IsNavigable; }
            set { m_IsNavigable = value; }
        }

        public OrderingKind Ordering
        {
            get { return m_Ordering; }
            set { m_Ordering = value; }
        }

        public AggregationKind Aggregation
        {
            get { return m_Aggregation; }
            set { m_Aggregation = value; }
        }

        public AssociationEndKind AssociationEndKind
        {
            get { return AssociationEndKind.Normal; }
        }

        public bool EncouragesOptimisticLockingOnDeletedOnly
        {
            // True when the link is not kept in this object but is navigable from here. For
            // example, a navigable many-valued end is never stored in the object, so it yields
            // true.
            get { return (!IsStoredInObject && IsNavigable); }
        }

        public IAssociationEnd MainAssociationEnd
        {
            get { return this; }
        }
        #endregion

        #region IEcoAssociationEnd implementation
        

        public bool IsStoredInObject
        {
            get
            {
                EnsureEcoified();
                return m_IsStoredInObject;
            }
        }

        public IAssociationEnd AssociationClassEndPointingAway
        {
            get
            {
                EnsureEcoified();
                return m_AssociationClassEndPointingAway;
            }
        }

        public IAssociationEnd AssociationClassEndPointingHere
        {
            get
            {
                EnsureEcoified();
                return m_AssociationClassEndPointingHere;
            }
        }

        public IAssociationEnd EndPointingToAssociationClass
        {
            get
            {
                EnsureEcoified();
                return m_EndPointingToAssociationClass;
            }
        }

        public bool IsDelayedFetch
        {
            get
            {
                EnsureEcoified();
                return m_IsDelayedFetch;
            }
        }

        public bool Persistent
        {
            get
            {
                EnsureEcoified();
                return m_MemberPersistent;
            }
        }

        public bool IsDerived
        {
            get
            {
                EnsureEcoified(); 
                return m_IsDerived; 
            }
        }

        public DeleteAction DeleteAction
        {
            get 
            {
                EnsureEcoified();
                return m_DeleteAction; 
            }
        }
        
        public AssociationEndDefaultRegionMode DefaultRegionMode
        {
            get { 
                EnsureEcoified();
                return m_DefaultRegionMode; 
            }
        }

        public LinkFetchStrategy LinkFetchStrategy
        {
            get
            {
                EnsureEcoified();
                return m_LinkFetchStrategy;
            }
        }
        #endregion IEcoAssociationEnd implementation
        

        #region Other Public Code
        public void SetAssociation(IAssociation association, IAssociationEnd otherEndRole)
        {
            Association = association;
            // If a type was already set, for example through ClassOfOppositeEnd, it must be the
            // other end's owner; a mismatch throws with both class names.
            if (m_ClassOfOppositeEnd != null && ClassOfOppositeEnd != otherEndRole.Owner)
                throw new Exception(InterfacesStringRes.sAssociationEndTypeMismatch(Name, m_ClassOfOppositeEnd.Name, otherEndRole.Owner.Name));
            // The other end's owner must be an IClass here, otherwise the cast throws
            // InvalidCastException.
            m_ClassOfOppositeEnd = (IClass)otherEndRole.Owner;
            // For a derived association whose other end is not navigable, OppositeEnd is left as
            // it was.
            if (otherEndRole.IsNavigable || !association.IsDerived)
                OppositeEnd = otherEndRole;
        }
        #endregion Other public code

        #region Ecoification

        public override void Ecoify(int IndexInAllStructuralFeatures)
        {
            base.Ecoify(IndexInAllStructuralFeatures);
            // The default delete action comes from aggregation: None gives Allow, Aggregate gives
            // Prohibit, Composite gives Cascade, and any other value gives Allow.
            if (Aggregation == AggregationKind.None)
                m_DeleteAction = DeleteAction.Allow;
            else if(Aggregation == AggregationKind.Aggregate)
                m_DeleteAction = DeleteAction.Prohibit;
            else if (Aggregation == AggregationKind.Composite)
                m_DeleteAction = DeleteAction.Cascade;
            else
                m_DeleteAction = DeleteAction.Allow;
            // A DeleteAction tagged value, when present, overrides the default just chosen.
            m_DeleteAction = EcoTaggedValues.DeleteAction.GetValue(TaggedValues, m_DeleteAction);

            // Aggregated or composite ends cascade regions. Otherwise a single-valued end gets
            // IndependentCascade and a many-valued one gets None, and a tag can again override
            // this.
            if (Aggregation == AggregationKind.Aggregate ||
                Aggregation == AggregationKind.Composite)
                m_DefaultRegionMode = AssociationEndDefaultRegionMode.Cascade;
            else if (Multiplicity.IsSingle)
                m_DefaultRegionMode = AssociationEndDefaultRegionMode.IndependentCascade;
            else
                m_DefaultRegionMode = AssociationEndDefaultRegionMode.None;
            m_DefaultRegionMode = EcoTaggedValues.DefaultRegionMode.GetValue(TaggedValues, m_DefaultRegionMode);
            // Unlike the two settings above, the fetch strategy has no computed default and comes
            // from the tags alone.
            m_LinkFetchStrategy = EcoTaggedValues.LinkFetchStrategy.GetValue(TaggedValues);
            m_IsDerived = Association.IsDerived;
            // A derived association is never persistent here, even when it is otherwise
            // effectively persistent.
            m_MemberPersistent = UmlRtSupport.IsEffectivePersistent(Association) && !m_IsDerived;
            // Both this branch and the embedded single-valued branch read OppositeEnd, so
            // SetAssociation must have assigned it before Ecoify runs.
            if (Association.AssociationClass != null && !Association.IsDerived)
            {
                // this is one of the two ends in an association class
                m_IsStoredInObject = false;
                m_IsDelayedFetch = true;
                // The two ends inside the association class are found by name. The one sharing
                // this end's name points away from here, and the one named like the opposite end
                // points back here.
                IAssociationEnd assRoleInClass = Association.AssociationClass.AllStructuralFeatures.GetItemByName(this.Name) as IAssociationEnd;
                IAssociationEnd assRoleOppositeInClass = Association.AssociationClass.AllStructuralFeatures.GetItemByName(OppositeEnd.Name) as IAssociationEnd;
                // Relies on the owner's feature list holding the end toward the association class
                // directly after this end, at index plus one.
                IAssociationEnd assRoleInAssClass = ((IClass)Owner).AllStructuralFeatures[IndexInAllStructuralFeatures + 1] as IAssociationEnd;
                // After the three related ends are recorded, the end toward the association class
                // and the association class's end pointing here are made each other's OppositeEnd.
                m_EndPointingToAssociationClass = assRoleInAssClass;
                m_AssociationClassEndPointingHere = assRoleOppositeInClass;
                m_AssociationClassEndPointingAway = assRoleInClass;
                ((AssociationEndBase)assRoleOppositeInClass).OppositeEnd = assRoleInAssClass;
                ((AssociationEndBase)assRoleInAssClass).OppositeEnd = assRoleOppositeInClass;
            }
            else if (Multiplicity.IsSingle)
            {
                // A single-valued end is stored in its object only when tagged Embed.
                if (EcoTaggedValues.Embed.GetValue(TaggedValues))
                {
                    // Exception: the link is kept on the opposite side when the association is not
                    // derived, this end is not aggregated, and the opposite end is single,
                    // embedded and aggregated. For example, a plain end facing an embedded single
                    // composite end is not stored here.
                    if (!m_IsDerived && Aggregation == AggregationKind.None && 
                        OppositeEnd.Multiplicity.IsSingle &&
                        EcoTaggedValues.Embed.GetValue(OppositeEnd.TaggedValues) && OppositeEnd.Aggregation != AggregationKind.None)
                        m_IsStoredInObject = false;
                    else
                        m_IsStoredInObject = true;
                }
                else
                    m_IsStoredInObject = false;
                // Links not stored in the object are always fetched lazily; stored ones only when
                // the DelayedFetch tag asks for it.
                m_IsDelayedFetch = EcoTaggedValues.DelayedFetch.GetValue(TaggedValues) || !m_IsStoredInObject;
            }
            else
            {
                // Many-valued ends are never stored in the object and are always fetched lazily.
                m_IsStoredInObject = false;
                m_IsDelayedFetch = true;
            }
        }
        #endregion

        /// <summary>
        /// Reading these properties runs ecoification if it has not happened yet. The labels and
        /// their order form part of the checksum text, so changing either changes the checksum.
        /// </summary>
        public override void CollectCheckSumData(StringBuilder sb)
        {
            base.CollectCheckSumData(sb);
            sb.Append(" Class=" + Class_.Name);
            sb.Append(" Aggregation=" + Aggregation.ToString());
            sb.Append(" DefaultRegionMode=" + DefaultRegionMode.ToString());
            sb.Append(" IsDelayedFetch=" + IsDelayedFetch.ToString());
            sb.Append(" IsDerivd=" + IsDerived.ToString());
            sb.Append(" IsNavigable=" + IsNavigable.ToString());
            sb.Append(" IsStoredInObject=" + IsStoredInObject.ToString());
            sb.Append(" LinkFetchStrategy=" + LinkFetchStrategy.ToString());
            sb.Append(" Persistent=" + Persistent.ToString());
            sb.Append(" Ordering=" + Ordering.ToString());
            sb.Append(" DeleteAction=" + DeleteAction.ToString());
        }
    }
}
