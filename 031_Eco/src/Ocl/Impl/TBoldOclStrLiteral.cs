namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A string literal, with its escapes already resolved.
	/// </summary>
	public class TBoldOclStrLiteral : TBoldOclLiteral
	{
		public string StrValue { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclStrLiteral(this);
		}
	}
}
