/*
 * Holds one string constant of the light OCL tree and its source position; the value is set once,
 * in the constructor.
 */
using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// String constant of the expression.
    /// </summary>
    [Serializable]
    public class TBoldOLWStrLiteral : TBoldOLWLiteral
    {
        private string fStrValue;

        public string StrValue
        {
            get { return fStrValue; }
        }

        public TBoldOLWStrLiteral(int Position, string StrValue)
            : base(Position)
        {
            fStrValue = StrValue;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            // Base first, so the literal handlers run before this one.
            base.AcceptVisitor(V);
            V.VisitTBoldOLWStrLiteral(this);
        }
    }
}
