namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A use of a variable; its value is the value of VariableBinding.
	/// </summary>
	public class TBoldOclVariableReference : OclNode
	{
		public OclVariableBinding VariableBinding { get; set; }

		public string VariableName { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclVariableReference(this);
		}
	}
}
