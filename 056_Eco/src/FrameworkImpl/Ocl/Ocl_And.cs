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
	/// a and b. The evaluator does not evaluate b when a is false. A null operand counts as false.
	/// </summary>
	public class Ocl_And : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("and", new IOclType[] { Support.BooleanType, Support.BooleanType }, Support.BooleanType);
			IsInfix = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			bool a = Support.GetAsBoolean(oclParameters.Values[0]);
			bool b = Support.GetAsBoolean(oclParameters.Values[1]);
			Support.MakeNewBoolean(oclParameters.Result, a && b);
		}
	}
}
