using System;
using System.Text;
using Eco.Interfaces;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// A binary association. It registers itself with its EcoTypeSystem when created; its two ends
    /// are given with SetEnd, which links each end to the other once both are known.
    /// </summary>
    public sealed class UmlAssociation : UmlRtElementWithSystem, IEcoAssociation, IAssociation, IModelElement
    {
        private readonly AssociationEndNormal[] m_Ends = new AssociationEndNormal[2];
        private IClass m_AssociationClass;

        /// <summary>
        /// A second association with the same name is reported as an initialization error and is
        /// not added to the type system.
        /// </summary>
        public UmlAssociation(string name, IEcoTypeSystem typeSystem)
            : base(name, typeSystem)
        {
            EcoTypeSystem ecoTypeSystem = typeSystem as EcoTypeSystem;
            if (ecoTypeSystem != null)
            {
                if (ecoTypeSystem.Associations.GetItemByName(name) == null)
                    ecoTypeSystem.Associations.Add(this);
                else
                    InitializationError(true, InterfacesStringRes.sMultipleAssociationsSameName(name));
            }
        }

        protected override string GetUmlClassName()
        {
            return "Association";
        }

        /// <summary>
        /// End 0 or 1; null until set.
        /// </summary>
        public IAssociationEnd this[int index]
        {
            get { return m_Ends[index]; }
        }

        public int Count
        {
            get { return m_Ends.Length; }
        }

        /// <summary>
        /// Sets end 0 or 1. Each end can be set once; when both are set, each end gets the other as
        /// its opposite end and the other's owner as its type.
        /// </summary>
        public void SetEnd(int index, AssociationEndNormal end)
        {
            if (index < 0 || index >= m_Ends.Length)
                throw new ArgumentOutOfRangeException("index");
            if (end == null)
                throw new ArgumentNullException("end");
            if (m_Ends[index] != null)
                throw new InvalidOperationException(InterfacesStringRes.sAssociationEndAlreadySet(Name, index));
            m_Ends[index] = end;
            end.Association = this;
            if (m_Ends[0] != null && m_Ends[1] != null)
            {
                m_Ends[0].SetAssociation(this, m_Ends[1]);
                m_Ends[1].SetAssociation(this, m_Ends[0]);
            }
        }

        /// <summary>
        /// The class whose objects are the links; set by Ecoify to an implicit class when the model
        /// gives none and the links are not embedded.
        /// </summary>
        public IClass AssociationClass
        {
            get { return m_AssociationClass; }
            set { m_AssociationClass = value; }
        }

        public IEcoAssociation EcoAssociation
        {
            get { return this; }
        }

        /// <summary>
        /// From the tag "derived".
        /// </summary>
        public bool IsDerived
        {
            get { return UmlTaggedValues.Derived.GetValue(TaggedValues, false); }
        }

        /// <summary>
        /// From the tag Eco.DerivedSettable.
        /// </summary>
        public bool IsReverseDerived
        {
            get { return EcoTaggedValues.DerivedSettable.GetValue(TaggedValues, false); }
        }

        /// <summary>
        /// Called by EcoTypeSystem.Ecoify once the ends are ecoified. Both ends must lead to
        /// classes, and a persistent link must not be stored in the objects at both ends.
        /// </summary>
        public void Validate()
        {
            foreach (AssociationEndNormal end in m_Ends)
                if (end != null && !(end.Type_ is IClass))
                    InitializationError(false, InterfacesStringRes.sInvalidAssociation(Name, end.Name));

            AssociationEndNormal end0 = m_Ends[0];
            AssociationEndNormal end1 = m_Ends[1];
            if (end0 != null && end1 != null &&
                end0.Multiplicity.IsSingle && end1.Multiplicity.IsSingle &&
                end0.Persistent && end1.Persistent &&
                end0.IsStoredInObject && end1.IsStoredInObject)
                InitializationError(true, InterfacesStringRes.sBothEndsEmbedded(Name, end0.Owner.Name, end0.Name, end1.Owner.Name, end1.Name));
        }

        public override void CollectCheckSumData(StringBuilder sb)
        {
            base.CollectCheckSumData(sb);
            foreach (AssociationEndNormal end in m_Ends)
                if (end != null)
                    sb.Append(" End=" + end.Owner.Name + "." + end.Name);
            if (AssociationClass != null)
                sb.Append(" AssociationClass=" + AssociationClass.Name);
        }
    }
}
