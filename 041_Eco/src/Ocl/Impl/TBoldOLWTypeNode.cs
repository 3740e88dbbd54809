using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Names a class of the model (as argument of allInstances, oclIsKindOf, oclAsType ...).
    /// TopSortedIndex is the index of the class in the type system's top-sorted class list.
    /// </summary>
    [Serializable]
    public class TBoldOLWTypeNode : TBoldOLWNode
    {
        private string fTypeName;

        public string TypeName
        {
            get { return fTypeName; }
        }

        private int fTopSortedIndex;

        public int TopSortedIndex
        {
            get { return fTopSortedIndex; }
        }

        public TBoldOLWTypeNode(int Position, string TypeName, int TopSortedIndex)
            : base(Position)
        {
            fTypeName = TypeName;
            fTopSortedIndex = TopSortedIndex;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldOLWTypeNode(this);
        }
    }
}
