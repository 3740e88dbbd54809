namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Base of the literal values written in an expression.
	/// </summary>
	public abstract class TBoldOclLiteral : OclNode
	{
	}
}
