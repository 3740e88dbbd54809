namespace Eco.Ocl.Impl
{
	/// <summary>
	/// An enumeration literal written without its type (#Name); the type comes from the value it
	/// is compared with or assigned to.
	/// </summary>
	public class TBoldOclNamedEnumLiteral : TBoldOclLiteral
	{
		public string Name { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclNamedEnumLiteral(this);
		}
	}
}
