using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A type name used in an expression, as in Person.allInstances or x.oclIsKindOf(Person).
	/// The type check sets ClassifierValue and OclType (the OCL type of the classifier). The node
	/// has no value.
	/// </summary>
	public class OclTypeNode : OclNode
	{
		public OclTypeNode(string typeName)
		{
			TypeName = typeName;
		}

		public string TypeName { get; set; }

		public IClassifier ClassifierValue { get; set; }

		public override bool IsTypeNode
		{
			get { return true; }
		}

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclTypeNode(this);
		}
	}
}
