namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A collection literal: Sequence{a, b} (Elements) or Sequence{1..n} (IsRange, RangeStart,
	/// RangeStop, both ends included).
	/// </summary>
	public class TBoldOClCollectionLiteral : TBoldOclLiteral
	{
		public TBOCollectionKind CollectionKind { get; set; }

		public bool IsRange { get; set; }

		public OclNode RangeStart { get; set; }

		public OclNode RangeStop { get; set; }

		public TBoldOclNodeList Elements { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclCollectionLiteral(this);
		}
	}
}
