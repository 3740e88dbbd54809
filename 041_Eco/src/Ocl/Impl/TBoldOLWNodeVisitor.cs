namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Visitor of the light OCL tree with empty handlers. A node calls the handlers of its base
    /// classes before its own (an iteration is visited as node, operation, then iteration), so a
    /// subclass overrides only the handlers of the node types it needs.
    /// </summary>
    public class TBoldOLWNodeVisitor
    {
        public virtual void VisitTBoldOLWNode(TBoldOLWNode N)
        {
        }

        public virtual void VisitTBoldOLWLiteral(TBoldOLWLiteral N)
        {
        }

        public virtual void VisitTBoldOLWStrLiteral(TBoldOLWStrLiteral N)
        {
        }

        public virtual void VisitTBoldOLWIntLiteral(TBoldOLWIntLiteral N)
        {
        }

        public virtual void VisitTBoldOLWFloatLiteral(TBoldOLWFloatLiteral N)
        {
        }

        public virtual void VisitTBoldOLWEnumLiteral(TBoldOLWEnumLiteral N)
        {
        }

        public virtual void VisitTBoldOLWDateLiteral(TBoldOLWDateLiteral N)
        {
        }

        public virtual void VisitTBoldOLWTimeLiteral(TBoldOLWTimeLiteral N)
        {
        }

        public virtual void VisitTBoldOLWTypeNode(TBoldOLWTypeNode N)
        {
        }

        public virtual void VisitTBoldOLWListCoercion(TBoldOLWListCoercion N)
        {
        }

        public virtual void VisitTBoldOLWOperation(TBoldOLWOperation N)
        {
        }

        public virtual void VisitTBoldOLWIteration(TBoldOLWIteration N)
        {
        }

        public virtual void VisitTBoldOLWMember(TBoldOLWMember N)
        {
        }

        public virtual void VisitTBoldOLWVariableBinding(TBoldOLWVariableBinding N)
        {
        }

        public virtual void VisitTBoldOLWVariableReference(TBoldOLWVariableReference N)
        {
        }
    }
}
