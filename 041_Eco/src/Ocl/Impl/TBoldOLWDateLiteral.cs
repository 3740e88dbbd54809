/*
 * Holds a date constant of an OCL expression, given with its position to the base constructor, and
 * hands itself to a visitor after the base visit step.
 */
using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Date constant of the expression.
    /// </summary>
    [Serializable]
    public class TBoldOLWDateLiteral : TBoldOLWLiteral
    {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        private DateTime fDateValue;

        public DateTime DateValue
        {
            get { return fDateValue; }
        }

        public TBoldOLWDateLiteral(int Position, DateTime DateValue)
            : base(Position)
        {
            fDateValue = DateValue;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            // The base visit runs before VisitTBoldOLWDateLiteral.
            base.AcceptVisitor(V);
            V.VisitTBoldOLWDateLiteral(this);
        }
    }
}
