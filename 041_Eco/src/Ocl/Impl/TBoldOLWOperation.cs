using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Call of an OCL operation (operator, collection or string operation); OperationName is the
    /// OCL name, Args are the arguments, the source first. Args starts empty. The arguments are
    /// not visited by AcceptVisitor.
    /// </summary>
    [Serializable]
    public class TBoldOLWOperation : TBoldOLWNode
    {
        private string fOperationName;

        public string OperationName
        {
            get { return fOperationName; }
        }

        private TBoldOLWNodeList fArgs;

        public TBoldOLWNodeList Args
        {
            get { return fArgs; }
        }

        public TBoldOLWOperation(int Position, string OperationName)
            : base(Position)
        {
            fOperationName = OperationName;
            fArgs = new TBoldOLWNodeList();
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldOLWOperation(this);
        }
    }
}
