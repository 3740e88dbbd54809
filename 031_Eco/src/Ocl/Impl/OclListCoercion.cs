namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Inserted by the type check where a single value is used as a list: its value is the value
	/// of Child as a collection.
	/// </summary>
	public class OclListCoercion : OclNode
	{
		public OclListCoercion(OclNode child)
		{
			Child = child;
			if (child != null)
				Position = child.Position;
		}

		public OclNode Child { get; set; }

		public override void AcceptVisitor(OclVisitor visitor)
		{
			visitor.VisitTBoldOclListCoercion(this);
		}
	}
}
