/*
 * Keeps an integer literal's value and sends visitors to their integer-literal visit method.
 */
namespace Eco.Ocl.Impl
{
	/// <summary>
	/// An integer literal.
	/// </summary>
	public class TBoldOclIntLiteral : TBoldOclLiteral
	{
		public int IntValue { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			// By default this visit falls through to VisitTBoldOclLiteral, then VisitTBoldOclNode.
			visitor.VisitTBoldOclIntLiteral(this);
		}
	}
}
