/*
 * Registers the boolean operator "not" and evaluates it by negating whatever Support.GetAsBoolean
 * reads from the operand.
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
	/// not a; not null is true.
	/// </summary>
	public class Ocl_Not : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("not", new IOclType[] { Support.BooleanType }, Support.BooleanType);
			// Setting IsPostFix to false marks the operator as not postfix, matching the form not
			// a.
			IsPostFix = false;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			Support.MakeNewBoolean(oclParameters.Result, !Support.GetAsBoolean(oclParameters.Values[0]));
		}
	}
}
