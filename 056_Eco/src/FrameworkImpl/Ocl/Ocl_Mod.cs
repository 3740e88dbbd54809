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
	/// a mod b: the remainder of the integer division, with the sign of a. Null when either is null; a
	/// zero divisor is a run-time error.
	/// </summary>
	public class Ocl_Mod : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("mod", new IOclType[] { Support.IntegerType, Support.IntegerType }, Support.IntegerType);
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
			long x = Convert.ToInt64(a, CultureInfo.InvariantCulture);
			long y = Convert.ToInt64(b, CultureInfo.InvariantCulture);
			if (y == 0)
				throw OclValueHelper.Error(oclParameters, "Division by zero");
			OclValueHelper.SetResult(Support, oclParameters, x % y);
		}
	}
}
