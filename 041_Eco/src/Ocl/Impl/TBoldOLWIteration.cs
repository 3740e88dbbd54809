using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Iterating operation (select, reject, collect, exists, forAll, orderby ...): Args[0] is the
    /// collection iterated over, LoopVar the binding of the loop variable that the other arguments
    /// refer to. AcceptVisitor visits it as an operation before it visits it as an iteration.
    /// </summary>
    [Serializable]
    public class TBoldOLWIteration : TBoldOLWOperation
    {
        private TBoldOLWVariableBinding fLoopVar;

        public TBoldOLWVariableBinding LoopVar
        {
            get { return fLoopVar; }
        }

        public TBoldOLWIteration(int Position, string OperationName, TBoldOLWVariableBinding LoopVar)
            : base(Position, OperationName)
        {
            fLoopVar = LoopVar;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldOLWIteration(this);
        }
    }
}
