namespace Eco.Ocl.Impl
{
	/// <summary>
	/// let name = value in body: variableBinding gets the value of variableValue before Args[0],
	/// the body, is evaluated.
	/// </summary>
	public class TBoldOclLetOperation : OclOperation
	{
		public OclVariableBinding variableBinding { get; set; }

		public OclNode variableValue { get; set; }
	}
}
