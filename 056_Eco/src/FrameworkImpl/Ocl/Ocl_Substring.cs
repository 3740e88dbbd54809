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
	/// s.substring(from, to): the characters from the 1-based position from to the position to, both
	/// included, as in OCL; positions outside the string are a run-time error.
	/// </summary>
	public class Ocl_Substring : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("substring", new IOclType[] { Support.StringType, Support.IntegerType, Support.IntegerType }, Support.StringType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			string s = OclValueHelper.Value(oclParameters.Values[0]) as string ?? "";
			int from = Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[1]) ?? 0, CultureInfo.InvariantCulture);
			int to = Convert.ToInt32(OclValueHelper.Value(oclParameters.Values[2]) ?? 0, CultureInfo.InvariantCulture);
			if (from < 1 || to > s.Length || from > to + 1)
				throw OclValueHelper.Error(oclParameters, string.Format(CultureInfo.InvariantCulture, "substring({0}, {1}) is outside the string of length {2}", from, to, s.Length));
			OclValueHelper.SetResult(Support, oclParameters, s.Substring(from - 1, to - from + 1));
		}
	}
}
