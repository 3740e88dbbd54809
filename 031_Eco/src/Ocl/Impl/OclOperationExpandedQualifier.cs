namespace Eco.Ocl.Impl
{
	/// <summary>
	/// A qualified navigation x.role[q1, q2] as the parser builds it: Args[0] is x and the
	/// qualifier values follow. The type check turns it into a qualified member.
	/// </summary>
	public class OclOperationExpandedQualifier : OclOperation
	{
		/// <summary>
		/// The name of the qualified role.
		/// </summary>
		public string RoleName { get; set; }
	}
}
