namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Base of the date and time literals.
	/// </summary>
	public abstract class TBoldOclMomentLiteral : TBoldOclLiteral
	{
	}
}
