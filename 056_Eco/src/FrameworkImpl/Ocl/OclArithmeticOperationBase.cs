using System;
using System.Globalization;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// A binary operator on numbers: an Integer when both operands are integers, else a Real; null when
	/// either is null. Subclasses give the symbol and the two forms of the computation.
	/// </summary>
	public abstract class OclArithmeticOperationBase : OclOperationBase
	{
		protected abstract string Symbol { get; }
		protected abstract long Compute(long x, long y);
		protected abstract double Compute(double x, double y);

		protected override void Init()
		{
			InternalInit(Symbol, new IOclType[] { Support.RealType, Support.RealType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
			IsInfix = true;
		}

		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			return OclValueHelper.IsIntegerType(oclParameters.Values[0].OclType) && OclValueHelper.IsIntegerType(oclParameters.Values[1].OclType) ? Support.IntegerType : Support.RealType;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			object a = OclValueHelper.Value(oclParameters.Values[0]);
			object b = OclValueHelper.Value(oclParameters.Values[1]);
			if (a == null || b == null)
				OclValueHelper.SetResult(Support, oclParameters, null);
			else if (OclValueHelper.IsIntegerType(oclParameters.Result.OclType))
				OclValueHelper.SetResult(Support, oclParameters, Compute(Convert.ToInt64(a, CultureInfo.InvariantCulture), Convert.ToInt64(b, CultureInfo.InvariantCulture)));
			else
				OclValueHelper.SetResult(Support, oclParameters, Compute(Convert.ToDouble(a, CultureInfo.InvariantCulture), Convert.ToDouble(b, CultureInfo.InvariantCulture)));
		}
	}
}
