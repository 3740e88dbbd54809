namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// a + b on numbers (see OclArithmeticOperationBase).
	/// </summary>
	public class Ocl_Add : OclArithmeticOperationBase
	{
		protected override string Symbol { get { return "+"; } }
		protected override long Compute(long x, long y) { return checked(x + y); }
		protected override double Compute(double x, double y) { return x + y; }
	}
}
