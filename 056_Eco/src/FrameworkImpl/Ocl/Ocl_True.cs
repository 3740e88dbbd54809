/*
 * Produces the Boolean constant true.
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
	/// true: the Boolean constant true.
	/// </summary>
	public class Ocl_True : OclOperationBase
	{
		protected override void Init()
		{
			// The single Object parameter is declared for the source; Evaluate never reads any
			// parameter value, so the result is true whatever it holds.
			InternalInit("true", new IOclType[] { Support.ObjectType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			Support.MakeNewBoolean(oclParameters.Result, true);
		}
	}
}
