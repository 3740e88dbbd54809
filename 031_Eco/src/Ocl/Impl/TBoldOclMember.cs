using Eco.ObjectRepresentation;
using Eco.Ocl.Support;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Navigation to an attribute or association end: MemberOf.MemberName. When MemberOf is a
	/// list the member is taken from every element (implicit collect). The type check sets
	/// MemberMeta, the feature, and MemberType, the OCL type of one value of the feature; OclType
	/// is the type of the node's value (a list of MemberType's values when MemberOf is a list).
	/// Qualifier holds the qualifier values of a qualified role, null otherwise.
	/// </summary>
	public class TBoldOclMember : OclNode
	{
		/// <summary>
		/// The node the member is taken from; null until the type check fills in the implicit
		/// variable (self or the loop variable) for a name written alone.
		/// </summary>
		public OclNode MemberOf { get; set; }

		public string MemberName { get; set; }

		public override string ModelName
		{
			get { return MemberName; }
		}

		public IStructuralFeature MemberMeta { get; set; }

		public IOclType MemberType { get; set; }

		public TBoldOclNodeList Qualifier { get; set; }

		/// <summary>
		/// Gives the node the value a member has when there is no object to take it from: an
		/// empty list, a null object reference or a blank value of the member's type.
		/// </summary>
		public void SetDefaultValue(OclSupport help)
		{
			SetOwnedElement(help.CreateNewVariable(OclType));
		}

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclMember(this);
		}
	}
}
