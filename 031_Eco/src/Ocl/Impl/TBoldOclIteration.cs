namespace Eco.Ocl.Impl
{
	/// <summary>
	/// An iterator call such as list->select(x | body): Args[0] is the list iterated, Args[1..]
	/// the bodies, evaluated once per element with LoopVar bound to it.
	/// </summary>
	public class TBoldOclIteration : OclOperation
	{
		/// <summary>
		/// The loop variable; named by the user or given a generated name by the type check.
		/// </summary>
		public OclVariableBinding LoopVar { get; set; }
		/// <summary>While it is evaluated: the pass (0 based) and the number of elements iterated.</summary>
		public int LoopVarIndex { get; set; }
		public int LoopVarCount { get; set; }

		/// <summary>
		/// The lookup index that dictionary iterations keep between evaluations.
		/// </summary>
		public TBoldOclEvaluatorVisitor.OclDictionaryImpl Dictionary { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclIteration(this);
		}
	}
}
