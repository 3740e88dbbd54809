/*
 * Holds a floating point constant of an OCL expression, given with its position to the base
 * constructor, and hands itself to a visitor after the base visit step.
 */
using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Floating point constant of the expression.
    /// </summary>
    [Serializable]
    public class TBoldOLWFloatLiteral : TBoldOLWLiteral
    {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        private double fFloatValue;

        public double FloatValue
        {
            get { return fFloatValue; }
        }

        public TBoldOLWFloatLiteral(int Position, double FloatValue)
            : base(Position)
        {
            fFloatValue = FloatValue;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            // The base visit runs before VisitTBoldOLWFloatLiteral.
            base.AcceptVisitor(V);
            V.VisitTBoldOLWFloatLiteral(this);
        }
    }
}
