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
	/// x.isNull: true when x has no value (a null value or the null object).
	/// </summary>
	public class Ocl_IsNull : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("isNull", new IOclType[] { Support.ObjectType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			Support.MakeNewBoolean(oclParameters.Result, OclValueHelper.Value(oclParameters.Values[0]) == null);
		}
	}
}
