/*
 * Registers the string operation "length", whose integer result is the character count of the
 * source string.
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
	/// s.length: the number of characters; 0 for null.
	/// </summary>
	public class Ocl_Length : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("length", new IOclType[] { Support.StringType }, Support.IntegerType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			// The as-cast also turns a non-string value into null, so such a value yields 0 rather
			// than an exception.
			string s = OclValueHelper.Value(oclParameters.Values[0]) as string;
			OclValueHelper.SetResult(Support, oclParameters, s == null ? 0 : s.Length);
		}
	}
}
