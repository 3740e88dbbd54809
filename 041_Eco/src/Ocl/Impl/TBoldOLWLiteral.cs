using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Base of the literal nodes (string, integer, float, enum, date and time constants).
    /// </summary>
    [Serializable]
    public class TBoldOLWLiteral : TBoldOLWNode
    {
        public TBoldOLWLiteral(int Position)
            : base(Position)
        {
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldOLWLiteral(this);
        }
    }
}
