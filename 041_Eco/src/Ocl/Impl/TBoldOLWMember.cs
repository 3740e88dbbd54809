using System;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Navigation to a member (attribute or association end) of MemberOf. MemberIndex is the index of
    /// the member in its class, IsBoolean tells that it is a Boolean attribute. Qualifier holds the
    /// qualifier values of a qualified association end and starts empty. MemberOf and the
    /// qualifiers are not visited by AcceptVisitor.
    /// </summary>
    [Serializable]
    public class TBoldOLWMember : TBoldOLWNode
    {
        private string fMemberName;

        public string MemberName
        {
            get { return fMemberName; }
        }

        private int fMemberIndex;

        public int MemberIndex
        {
            get { return fMemberIndex; }
        }

        private TBoldOLWNode fMemberOf;

        public TBoldOLWNode MemberOf
        {
            get { return fMemberOf; }
        }

        private bool fIsBoolean;

        public bool IsBoolean
        {
            get { return fIsBoolean; }
        }

        private TBoldOLWNodeList fQualifier;

        public TBoldOLWNodeList Qualifier
        {
            get { return fQualifier; }
        }

        public TBoldOLWMember(int Position, string MemberName, int MemberIndex, TBoldOLWNode MemberOf, bool IsBoolean)
            : base(Position)
        {
            fMemberName = MemberName;
            fMemberIndex = MemberIndex;
            fMemberOf = MemberOf;
            fIsBoolean = IsBoolean;
            fQualifier = new TBoldOLWNodeList();
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldOLWMember(this);
        }
    }
}
