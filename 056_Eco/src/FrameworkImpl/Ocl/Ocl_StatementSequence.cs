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
	/// first; second: evaluates the statements in order; the result is the value of the last one.
	/// </summary>
	public class Ocl_StatementSequence : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit(";", new IOclType[] { Support.ObjectType, Support.ObjectType }, OclResultTypeDeduceMethod.SameAsArg2);
			IsInfix = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			oclParameters.Result.SetReferenceElement(oclParameters.Values[1].Element);
		}
	}
}
