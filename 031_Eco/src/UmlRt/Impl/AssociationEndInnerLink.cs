/*
 * Models a single-valued end that links to one object along an association. It is built from an
 * existing end and copies that end's name, visibility and column-mapping tags. Most of its end and
 * persistence properties are fixed constants. Only persistence is computed, from the association,
 * after ecoification.
 */
using System;
using Eco.Interfaces;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
    public sealed class AssociationEndInnerLink : AssociationEndSpecialBase, IEcoAssociationEnd, IAssociationEnd, IEcoStructuralFeature, IStructuralFeature, IFeature, IModelElement
    {
        /// <summary>
        /// The name comes from otherEnd, and copying its ColumnName and FormerNames tags keeps the
        /// column mapping the same as that end's.
        /// </summary>
        public AssociationEndInnerLink(UmlClass umlClass, IAssociation association, IAssociationEnd otherEnd)
            : base(umlClass, otherEnd.Name)
        {
            Association = association;
            Visibility = otherEnd.Visibility;
            // Always one target object, whatever otherEnd's multiplicity is.
            Multiplicity = MultiplicityImpl.Single;
            Changeability = ChangeableKind.Changeable;
            TaggedValueImpl.SetValue(EcoTaggedValues.ColumnName.Tag, EcoTaggedValues.ColumnName.GetValue(otherEnd.TaggedValues));
            TaggedValueImpl.SetValue(EcoTaggedValues.FormerNames.Tag, EcoTaggedValues.FormerNames.GetValue(otherEnd.TaggedValues));
        }

        #region IAssociationEnd implementation
        

        public bool IsNavigable
        {
            get { return true; }
        }


        public OrderingKind Ordering
        {
            get { return OrderingKind.Unordered; }
        }

        public AggregationKind Aggregation
        {
            get { return AggregationKind.None; }
        }

        public AssociationEndKind AssociationEndKind
        {
            get { return AssociationEndKind.InnerLink; }
        }

        
        public IAssociationEnd MainAssociationEnd
        {
            // Returns itself, unlike AssociationEndToLinkObject, which returns the end it was
            // built from.
            get { return this; }
        }
        #endregion IAssociationEnd implementation


        #region IEcoAssociationEnd implementation

        public bool IsStoredInObject
        {
            get { return true; }
        }

        public bool IsDelayedFetch
        {
            get { return false; }
        }

        public bool Persistent
        {
            // Persistence follows the association's effective persistence. EnsureEcoified runs
            // first so the element is ecoified before the answer is given.
            get { EnsureEcoified(); return UmlRtSupport.IsEffectivePersistent(Association); }
        }

        public DeleteAction DeleteAction
        {
            get { return DeleteAction.Allow; }
        }

        public AssociationEndDefaultRegionMode DefaultRegionMode
        {
            get { return AssociationEndDefaultRegionMode.None; }
        }

        public LinkFetchStrategy LinkFetchStrategy
        {
            get { return LinkFetchStrategy.Default; }
        }
        #endregion IEcoAssociationEnd implementation
    }
}
