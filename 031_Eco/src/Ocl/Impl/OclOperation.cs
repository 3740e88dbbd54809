using Eco.Ocl.Support;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A call of an operation or operator. For calls written with a receiver (x.op(a), x->op(a))
	/// Args[0] is the receiver and the arguments follow; for operators (a + b, not a, if) Args are
	/// the operands. The type check sets Symbol, the installed operation that computes the value.
	/// Depth and Weight are used by the parser to balance long chains of one associative operator.
	/// </summary>
	public class OclOperation : OclNode
	{
		private readonly TBoldOclNodeList m_Args = new TBoldOclNodeList();

		public TBoldOclNodeList Args
		{
			get { return m_Args; }
		}

		public string OperationName { get; set; }

		/// <summary>
		/// The operation evaluated for this node; set by the type check.
		/// </summary>
		public IOclOperation Symbol { get; set; }

		/// <summary>
		/// OclNoIterator except for iterations.
		/// </summary>
		public TBoldOCLIteratorSpecifier IteratorSpecifier { get; set; }

		/// <summary>
		/// True when the user wrote parentheses around the operation; balancing keeps it whole.
		/// </summary>
		public bool ForceParenthesis { get; set; }

		/// <summary>
		/// Depth of the chain of the same operator below this node.
		/// </summary>
		public int Depth { get; set; }

		/// <summary>
		/// Right depth minus left depth of the chain below this node.
		/// </summary>
		public int Weight { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclOperation(this);
		}
	}
}
