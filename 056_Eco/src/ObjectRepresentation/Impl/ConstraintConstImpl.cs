/*
 * Holds a read-only primitive value together with the constraint and object instance it belongs
 * to, exposed through IConstraintCheck.
 */
using System;
using Eco.UmlRt;
namespace Eco.ObjectRepresentation.Impl {
    public sealed class ConstraintConstImpl : PrimitiveImpl, IConstraintCheck {

        private readonly IConstraint m_Constraint;

        private readonly IObjectInstance m_Subject;

        public ConstraintConstImpl (IElementImplContext elementImplContext, IDataType umlType, Object initialValue, IConstraint constraint, IObjectInstance subject)
        : base(elementImplContext, umlType, initialValue) {
            m_Constraint 		= constraint;
            m_Subject 			= subject;
        }

        /// <summary>
        /// Always read-only; a writable copy comes only from CloneValue(false).
        /// </summary>
        public override bool ReadOnly { get { return true; } }

        IConstraint IConstraintCheck.Constraint { get { return m_Constraint; } }

        IObjectInstance IConstraintCheck.Subject { get { return m_Subject; } }

        /// <summary>
        /// The element provider returns this object itself.
        /// </summary>
        IElement IElementProvider.Element { get { return this; } }

        public override IElement CloneValue (bool readOnly) {
            // A read-only clone can share this instance, since it never changes; a writable one is
            // a plain PrimitiveVariableImpl with the same value, losing the constraint and
            // subject.
            if (readOnly) {
                return this;
            } else {
                return new PrimitiveVariableImpl (ElementImplContext, UmlDataType, AsObject);
            }

        }

        public override bool IsEqual (IElement element) {
            bool ret = base.IsEqual (element);
            if (!ret) {
                return false;
            }

            ConstraintConstImpl otherConstraintConst = element as ConstraintConstImpl;
            if (otherConstraintConst == null) {
                return false;
            }
            // Constraint and subject are compared by reference, so equal values tied to different
            // checks stay unequal.
            if (otherConstraintConst.m_Constraint != m_Constraint) {
                return false;
            }
            if (otherConstraintConst.m_Subject != m_Subject) {
                return false;
            }
            return true;
        }
    }
}
