namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A literal with a decimal point.
	/// </summary>
	public class TBoldOclNumericLiteral : TBoldOclLiteral
	{
		public double FloatValue { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclNumericLiteral(this);
		}
	}
}
