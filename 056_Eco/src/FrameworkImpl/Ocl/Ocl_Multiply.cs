using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// a * b on numbers: an Integer when both are integers, else a Real; null when either is null.
	/// </summary>
	public class Ocl_Multiply : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("*", new IOclType[] { Support.RealType, Support.RealType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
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
			{
				OclValueHelper.SetResult(Support, oclParameters, null);
				return;
			}
			if (OclValueHelper.IsIntegerType(oclParameters.Result.OclType))
			{
				long x = Convert.ToInt64(a, CultureInfo.InvariantCulture);
				long y = Convert.ToInt64(b, CultureInfo.InvariantCulture);
				OclValueHelper.SetResult(Support, oclParameters, checked(x * y));
			}
			else
			{
				double x = Convert.ToDouble(a, CultureInfo.InvariantCulture);
				double y = Convert.ToDouble(b, CultureInfo.InvariantCulture);
				OclValueHelper.SetResult(Support, oclParameters, x * y);
			}
		}
	}
}
