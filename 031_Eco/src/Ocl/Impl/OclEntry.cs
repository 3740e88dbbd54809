namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A parsed OCL expression: its text and the root node of its syntax tree.
	/// </summary>
	public class OclEntry
	{
		public OclEntry(string expression, OclNode oclNode)
		{
			Expression = expression;
			OclNode = oclNode;
		}

		public string Expression { get; private set; }
		public OclNode OclNode { get; private set; }
	}
}
