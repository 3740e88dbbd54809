using System;
using System.Runtime.Serialization;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Base of the nodes of the light OCL tree that an OCL expression is turned into before it is
    /// sent to the persistence mapper and translated to SQL (see TBoldOclCondition.RootNode).
    /// Position is the place of the node's text in the expression, kept for error messages.
    /// AcceptVisitor calls the visit methods from the most general to the most special: a node
    /// calls its base class's AcceptVisitor first, then the visit method of its own class.
    /// </summary>
    [Serializable]
    [KnownType(typeof(TBoldOLWLiteral))]
    [KnownType(typeof(TBoldOLWStrLiteral))]
    [KnownType(typeof(TBoldOLWIntLiteral))]
    [KnownType(typeof(TBoldOLWFloatLiteral))]
    [KnownType(typeof(TBoldOLWEnumLiteral))]
    [KnownType(typeof(TBoldOLWDateLiteral))]
    [KnownType(typeof(TBoldOLWTimeLiteral))]
    [KnownType(typeof(TBoldOLWTypeNode))]
    [KnownType(typeof(TBoldOLWListCoercion))]
    [KnownType(typeof(TBoldOLWOperation))]
    [KnownType(typeof(TBoldOLWIteration))]
    [KnownType(typeof(TBoldOLWMember))]
    [KnownType(typeof(TBoldOLWVariableBinding))]
    [KnownType(typeof(TBoldOLWVariableReference))]
    public class TBoldOLWNode
    {
        private int fPosition = 0;

        public int Position
        {
            get { return fPosition; }
        }

        public TBoldOLWNode(int Position)
        {
            fPosition = Position;
        }

        public virtual void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            V.VisitTBoldOLWNode(this);
        }
    }
}
