using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Turns the single value of Child into a collection. The child is not visited by AcceptVisitor.
    /// </summary>
    [Serializable]
    public class TBoldOLWListCoercion : TBoldOLWNode
    {
        private TBoldOLWNode fChild;

        public TBoldOLWNode Child
        {
            get { return fChild; }
        }

        public TBoldOLWListCoercion(int Position, TBoldOLWNode Child)
            : base(Position)
        {
            fChild = Child;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldOLWListCoercion(this);
        }
    }
}
