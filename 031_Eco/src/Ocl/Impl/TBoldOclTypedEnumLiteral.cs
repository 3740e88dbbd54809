using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// An enumeration literal written with its type (Color.Red).
	/// </summary>
	public class TBoldOclTypedEnumLiteral : TBoldOclLiteral
	{
		public IEnumerationType EnumType { get; set; }

		public IEnumerationLiteral EnumValue { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclTypedEnumLiteral(this);
		}
	}
}
