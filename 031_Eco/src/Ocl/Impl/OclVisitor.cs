namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Visitor of the OCL syntax tree. Each node calls only the visit method of its own class;
	/// by default a visit method passes the node on to the method of its base class, ending in
	/// VisitTBoldOclNode, which does nothing. A visitor that walks the tree visits the children
	/// itself.
	/// </summary>
	public class OclVisitor
	{
		public virtual void VisitTBoldOclNode(OclNode N)
		{
		}

		public virtual void VisitTBoldOclListCoercion(OclListCoercion N)
		{
			VisitTBoldOclNode(N);
		}

		public virtual void VisitTBoldOclOperation(OclOperation N)
		{
			VisitTBoldOclNode(N);
		}

		public virtual void VisitTBoldOclIteration(TBoldOclIteration N)
		{
			VisitTBoldOclOperation(N);
		}

		public virtual void VisitTBoldOclMember(TBoldOclMember N)
		{
			VisitTBoldOclNode(N);
		}

		public virtual void VisitTBoldOclTypeNode(OclTypeNode N)
		{
			VisitTBoldOclNode(N);
		}

		public virtual void VisitTBoldOclVariableBinding(OclVariableBinding N)
		{
			VisitTBoldOclNode(N);
		}

		public virtual void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
		{
			VisitTBoldOclNode(N);
		}

		public virtual void VisitTBoldOclLiteral(TBoldOclLiteral N)
		{
			VisitTBoldOclNode(N);
		}

		public virtual void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N)
		{
			VisitTBoldOclLiteral(N);
		}

		public virtual void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
		{
			VisitTBoldOclLiteral(N);
		}

		public virtual void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
		{
			VisitTBoldOclLiteral(N);
		}

		public virtual void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
		{
			VisitTBoldOclLiteral(N);
		}

		public virtual void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N)
		{
			VisitTBoldOclLiteral(N);
		}

		public virtual void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
		{
			VisitTBoldOclLiteral(N);
		}

		public virtual void VisitTBoldOclMomentLiteral(TBoldOclMomentLiteral N)
		{
			VisitTBoldOclLiteral(N);
		}

		public virtual void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
		{
			VisitTBoldOclMomentLiteral(N);
		}

		public virtual void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
		{
			VisitTBoldOclMomentLiteral(N);
		}
	}
}
