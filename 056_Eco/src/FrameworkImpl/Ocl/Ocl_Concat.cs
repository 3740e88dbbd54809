/*
 * Joins two strings in OCL expressions. Init registers concat with two String operands and a
 * String result, and Evaluate reads both operand values and writes the joined text as the result.
 */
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
	/// s.concat(t): s followed by t; null counts as empty.
	/// </summary>
	public class Ocl_Concat : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("concat", new IOclType[] { Support.StringType, Support.StringType }, Support.StringType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			string a = OclValueHelper.Value(oclParameters.Values[0]) as string;
			string b = OclValueHelper.Value(oclParameters.Values[1]) as string;
			// The as-casts turn any value that is not a string into null, and null becomes "", so
			// "ab".concat(null) gives "ab".
			OclValueHelper.SetResult(Support, oclParameters, (a ?? "") + (b ?? ""));
		}
	}
}
