/*
 * Supplies the Boolean constant false; Evaluate ignores its operands and writes false into the
 * result.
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
	/// false: the Boolean constant false.
	/// </summary>
	public class Ocl_False : OclOperationBase
	{
		protected override void Init()
		{
			// The symbol is declared with an object-typed parameter slot, but Evaluate never reads
			// it.
			InternalInit("false", new IOclType[] { Support.ObjectType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			Support.MakeNewBoolean(oclParameters.Result, false);
		}
	}
}
