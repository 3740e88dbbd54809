using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Use of a variable in the expression; several references may share one binding.
    /// </summary>
    [Serializable]
    public class TBoldOLWVariableReference : TBoldOLWNode
    {
        private TBoldOLWVariableBinding fVariableBinding;

        public TBoldOLWVariableBinding VariableBinding
        {
            get { return fVariableBinding; }
        }

        public TBoldOLWVariableReference(int Position, TBoldOLWVariableBinding VariableBinding)
            : base(Position)
        {
            fVariableBinding = VariableBinding;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldOLWVariableReference(this);
        }
    }
}
