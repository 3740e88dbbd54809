/*
 * Lower-cases an OCL string, passing null through unchanged.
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
	/// s.toLower: the string in lower case (invariant culture); null for null.
	/// </summary>
	public class Ocl_ToLower : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("toLower", new IOclType[] { Support.StringType }, Support.StringType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			string s = OclValueHelper.Value(oclParameters.Values[0]) as string;
			OclValueHelper.SetResult(Support, oclParameters, s == null ? null : s.ToLowerInvariant());
		}
	}
}
