/*
 * Models the end that leads to the link object instead of the far class, in an association with an
 * association class. It copies visibility, multiplicity, changeability and the Ordered tag from
 * the main end it is built from, and forces Embed off. It forwards navigability, ordering,
 * aggregation, delete action, region mode and fetch strategy to that main end. It is never
 * persistent or stored in the object.
 */
using Eco.Interfaces;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
    public sealed class AssociationEndToLinkObject : AssociationEndSpecialBase, IEcoAssociationEnd, IAssociationEnd, IEcoStructuralFeature, IStructuralFeature, IFeature, IModelElement
    {
        /// <summary>
        /// The end this one stands beside; MainAssociationEnd returns it.
        /// </summary>
        private readonly IAssociationEnd m_Mainend;

        public AssociationEndToLinkObject(string name, IAssociationEnd mainEnd, UmlClass umlClass)
            : base(umlClass, name)
        {
            m_Mainend = mainEnd;
            Association = mainEnd.Association;
            Visibility = mainEnd.Visibility;
            Multiplicity = mainEnd.Multiplicity;
            Changeability = mainEnd.Changeability;
            TaggedValueImpl.SetValue(EcoTaggedValues.Embed.Tag, "False");
            TaggedValueImpl.SetValue(EcoTaggedValues.Ordered.Tag, UmlTaggedValues.BoolAsString(EcoTaggedValues.Ordered.GetValue(mainEnd.TaggedValues)));
            // IsNavigable reads m_Mainend, so m_Mainend must be assigned before this line, and
            // Association must have an association class. A main end at loopback index 3 gives 4
            // here. An implicit association class, a non-navigable main end or a main index of -1
            // gives -1.
            if (Association.AssociationClass.IsImplicit || !IsNavigable || mainEnd.LoopbackIndex == -1)
                LoopbackIndex = -1;
            else
                LoopbackIndex = mainEnd.LoopbackIndex + 1;
        }

        #region IAssociationEnd implementation
        

        public bool IsNavigable
        {
            get { return m_Mainend.IsNavigable; }
        }

        public OrderingKind Ordering
        {
            get { return m_Mainend.Ordering; }
        }

        public AggregationKind Aggregation
        {
            get { return m_Mainend.Aggregation; }
        }

        public AssociationEndKind AssociationEndKind
        {
            get { return AssociationEndKind.ToLinkObject; }
        }

        public IAssociationEnd MainAssociationEnd
        {
            get { return m_Mainend; }
        }
        #endregion IAssociationEnd implementation

        #region IEcoAssociationEnd implementation

        public bool IsStoredInObject
        {
            get { return false; }
        }

        public bool IsDelayedFetch
        {
            get { return true; }
        }

        public bool Persistent
        {
            get { return false; }
        }

        public DeleteAction DeleteAction
        {
            get { return m_Mainend.DeleteAction; }
        }

        public AssociationEndDefaultRegionMode DefaultRegionMode
        {
            get { return m_Mainend.DefaultRegionMode; }
        }

        public LinkFetchStrategy LinkFetchStrategy
        {
            get { return m_Mainend.LinkFetchStrategy; }
        }
        #endregion IEcoAssociationEnd implementation
    }
}
