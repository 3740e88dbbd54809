/*
 * Joins two OCL strings with the infix + operator, so a null on one side never makes the whole
 * result null.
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
	/// a + b on strings: the concatenation; a null string counts as empty.
	/// </summary>
	public class Ocl_StringConcat : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("+", new IOclType[] { Support.StringType, Support.StringType }, Support.StringType);
			// Lets the operation be written between its operands, as in a + b.
			IsInfix = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			string a = OclValueHelper.Value(oclParameters.Values[0]) as string;
			string b = OclValueHelper.Value(oclParameters.Values[1]) as string;
			// Example: "ab" + null gives "ab", and null + null gives the empty string, not null.
			OclValueHelper.SetResult(Support, oclParameters, (a ?? "") + (b ?? ""));
		}
	}
}
