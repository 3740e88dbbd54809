using System;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A date or date-time literal (#2024-01-31, #2024-01-31T10:15).
	/// </summary>
	public class TBoldOclDateLiteral : TBoldOclMomentLiteral
	{
		public DateTime DateValue { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclDateLiteral(this);
		}
	}
}
