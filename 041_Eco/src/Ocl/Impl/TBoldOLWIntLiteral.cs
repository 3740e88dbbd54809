/*
 * Holds an integer constant of an OCL expression, given with its position to the base constructor,
 * and hands itself to a visitor after the base visit step.
 */
using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Integer constant of the expression.
    /// </summary>
    [Serializable]
    public class TBoldOLWIntLiteral : TBoldOLWLiteral
    {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        private int fIntValue;

        public int IntValue
        {
            get { return fIntValue; }
        }

        public TBoldOLWIntLiteral(int Position, int IntValue)
            : base(Position)
        {
            fIntValue = IntValue;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            // The base visit runs before VisitTBoldOLWIntLiteral.
            base.AcceptVisitor(V);
            V.VisitTBoldOLWIntLiteral(this);
        }
    }
}
