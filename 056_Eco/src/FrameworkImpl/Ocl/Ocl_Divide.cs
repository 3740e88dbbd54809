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
	/// a / b: the Real quotient of two numbers; null when either is null. Division by zero is a run-
	/// time error.
	/// </summary>
	public class Ocl_Divide : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("/", new IOclType[] { Support.RealType, Support.RealType }, Support.RealType);
			IsInfix = true;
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
			double divisor = Convert.ToDouble(b, CultureInfo.InvariantCulture);
			if (divisor == 0)
				throw OclValueHelper.Error(oclParameters, "Division by zero");
			OclValueHelper.SetResult(Support, oclParameters, Convert.ToDouble(a, CultureInfo.InvariantCulture) / divisor);
		}
	}
}
