/*
 * Represents a UML attribute: a structural feature with a classifier type that registers itself
 * with its owning class when constructed. Ecoify reads tagged values to fix derivation, length,
 * default database value, the state-attribute flag, null handling, delayed fetch and persistence.
 * It also parses the initial value expression into an object of the attribute's type. Getters for
 * those values call EnsureEcoified, so reading them, as CollectCheckSumData does, triggers that
 * computation.
 */
using System;
using System.Text;
using Eco.Support;
using Eco.Interfaces;
using Eco.UmlRt;
using Eco.ObjectRepresentation;

namespace Eco.UmlRt.Impl {
    public sealed class UmlAttribute : StructuralFeature, IEcoAttribute, IAttribute, IEcoStructuralFeature, IStructuralFeature, IFeature, IModelElement {
        /// <summary>
        /// Starts as an empty OCL expression; Ecoify parses its Body.
        /// </summary>
        private IExpression m_Initialvalue = OclExpression.Empty;
        private bool m_AllowNull;
        private string m_DefaultDbValue;
        private object m_InitialValueAsObject;
        private bool m_IsDelayedFetch;
        private bool m_IsDerived;
        private bool m_IsStateAttribute;
        private int m_Length;
        private bool m_MemberPersistent;
        private readonly IClassifier m_Type;

        public UmlAttribute(UmlClass umlClass, string name, IClassifier type)
            : base(umlClass, name) {
            m_Type = type;
            umlClass.AddFeature(this);
        }

        protected override string GetUmlClassName() {
            return "Attribute";
        }

        public IClassifier Type_ {
            get {
                return m_Type;
            }
        }

        #region IEcoStructuralFeature implementation

        public IEcoStructuralFeature EcoStructuralFeature {
            get {
                return this;
            }
        }
        #endregion IEcoStructuralFeature implementation

        #region IEcoAttribute implementation

        public IEcoAttribute EcoAttribute {
            get {
                return this;
            }
        }


        public IExpression InitialValue {
            get {
                return m_Initialvalue;
            }
            set {
                m_Initialvalue = value;
            }
        }
        #endregion

        #region IEcoAttribute implementation
        /// <summary>
        /// Follows Persistent, so it also triggers ecoification.
        /// </summary>
        public bool CanHaveOldValue {
            get {
                return Persistent;
            }
        }

        public bool EncouragesOptimisticLockingOnDeletedOnly {
            get {
                return false;
            }
        }

        public bool IsDelayedFetch {
            get {
                EnsureEcoified();
                return m_IsDelayedFetch;
            }
        }

        public bool IsDerived {
            get {
                EnsureEcoified();
                return m_IsDerived;
            }
        }

        public bool Persistent {
            get {
                EnsureEcoified();
                return m_MemberPersistent;
            }
        }

        public bool IsStateAttribute {
            get { EnsureEcoified(); return m_IsStateAttribute; }
        }

        public bool IsStoredInObject {
            get {
                // Attribute values are always reported as stored in the object.
                return true;
            }
        }

        public bool AllowNull {
            get { EnsureEcoified(); return m_AllowNull; }
        }

        public object InitialValueAsObject {
            get {
                EnsureEcoified();
                return m_InitialValueAsObject;
            }
        }

        public int Length {
            get { EnsureEcoified(); return m_Length; }
        }

        public string DefaultDbValue {
            get { EnsureEcoified(); return m_DefaultDbValue; }
        }

        /// <summary>
        /// Tag Eco.Precision; -1 when not set.
        /// </summary>
        public int Precision {
            // Read from the tags on each access, without calling EnsureEcoified.
            get { return EcoTaggedValues.Precision.GetValue(TaggedValues); }
        }

        /// <summary>
        /// Tag Eco.Scale; -1 when not set.
        /// </summary>
        public int Scale {
            get { return EcoTaggedValues.Scale.GetValue(TaggedValues); }
        }
        #endregion IEcoAttribute implementation


        public override FeatureType FeatureType {
            get { return FeatureType.Attribute; }
        }

        #region Ecoification
        public override void Ecoify(int IndexInAllStructuralFeatures) {
            base.Ecoify(IndexInAllStructuralFeatures);
            m_IsDerived = UmlTaggedValues.Derived.GetValue(TaggedValues, false);
            // A missing tag gives 255, and a tag value that does not parse as an integer, such as
            // abc, also falls back to 255.
            m_Length = EcoSupport.StrToIntDef(EcoTaggedValues.Length.GetValue(TaggedValues, "255"), 255);
            m_DefaultDbValue = EcoTaggedValues.DefaultDBValue.GetValue(TaggedValues, "");
            m_IsStateAttribute = EcoTaggedValues.IsStateAttribute.GetValue(TaggedValues, false);
            // State attributes never allow null. Other attributes do when tagged AllowNULL or when
            // UmlRtSupport.IsNullable accepts the type's ObjectType.
            m_AllowNull = (!m_IsStateAttribute && (EcoTaggedValues.AllowNULL.GetValue(TaggedValues) || UmlRtSupport.IsNullable(Type_.ObjectType)));
            m_IsDelayedFetch = EcoTaggedValues.DelayedFetch.GetValue(TaggedValues, false);
            // The attribute is persistent only when the Persistence tag says so, it is not
            // derived, and the owning class is effectively persistent.
            m_MemberPersistent = UmlTaggedValues.Persistence.GetIsPersistent(TaggedValues) && !m_IsDerived && UmlRtSupport.IsEffectivePersistent(Owner);
            try {
                // Type_ must be an ISimpleType. A failed cast or parse is caught and reported
                // through the owner's type system as an IErrorLogger instead of being rethrown,
                // which leaves m_InitialValueAsObject unchanged.
                m_InitialValueAsObject = ((ISimpleType)Type_).AsObjectFromString(InitialValue.Body);
            }
            catch (Exception e) {
                ((IErrorLogger)Owner.TypeSystem).InitializationError(true, InterfacesStringRes.sInvalidInitialValue(Owner.Name, this.Name, e.ToString()));
            }
        }
        #endregion

        /// <summary>
        /// The labels and their order form part of the checksum text. Reading the properties runs
        /// ecoification first if needed.
        /// </summary>
        public override void CollectCheckSumData(StringBuilder sb) {
            base.CollectCheckSumData(sb);
            sb.Append(" AllowNull=" + AllowNull.ToString());
            sb.Append(" DefaultDbValue=" + DefaultDbValue);
            sb.Append(" InitialValue=" + InitialValue.Body);
            sb.Append(" IsDelayedFetch=" + IsDelayedFetch.ToString());
            sb.Append(" IsDerived=" + IsDerived.ToString());
            sb.Append(" Length=" + Length.ToString());
            sb.Append(" Persistent=" + Persistent.ToString());
            sb.Append(" Type=" + Type_.Name.ToString());
        }
    }
}
