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
		/// <summary>
		/// The root of the tree; the type check may replace it (OclTypeServiceBase.SemanticCheck).
		/// </summary>
		public OclNode OclNode { get; internal set; }
	}
}
