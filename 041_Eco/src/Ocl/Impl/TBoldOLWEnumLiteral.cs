using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Enumeration literal of the expression, held as the integer value that the database stores.
    /// </summary>
    [Serializable]
    public class TBoldOLWEnumLiteral : TBoldOLWLiteral
    {
        private int fIntvalue;

        public int Intvalue
        {
            get { return fIntvalue; }
        }

        public TBoldOLWEnumLiteral(int Position, int IntValue)
            : base(Position)
        {
            fIntvalue = IntValue;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldOLWEnumLiteral(this);
        }
    }
}
