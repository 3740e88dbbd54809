/*
 * Holds one time-of-day constant of the light OCL tree as a TimeSpan, set once in the constructor
 * and read through TimeValue.
 */
using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Time-of-day constant of the expression.
    /// </summary>
    [Serializable]
    public class TBoldOLWTimeLiteral : TBoldOLWLiteral
    {
        private TimeSpan fTimeValue;

        public TimeSpan TimeValue
        {
            get { return fTimeValue; }
        }

        public TBoldOLWTimeLiteral(int Position, TimeSpan TimeValue)
            : base(Position)
        {
            fTimeValue = TimeValue;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            // Base call comes first, giving the order node handler, literal handler, then
            // time-literal handler.
            base.AcceptVisitor(V);
            V.VisitTBoldOLWTimeLiteral(this);
        }
    }
}
