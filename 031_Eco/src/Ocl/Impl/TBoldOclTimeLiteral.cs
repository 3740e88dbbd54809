using System;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A time-of-day literal, kept as a TimeSpan.
	/// </summary>
	public class TBoldOclTimeLiteral : TBoldOclMomentLiteral
	{
		public TimeSpan TimeValue { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclTimeLiteral(this);
		}
	}
}
