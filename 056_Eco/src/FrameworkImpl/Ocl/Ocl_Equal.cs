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
	/// a = b: true when both are null, both are the same object, or both have equal values (numbers of
	/// any type compare by value).
	/// </summary>
	public class Ocl_Equal : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("=", new IOclType[] { Support.ObjectType, Support.ObjectType }, Support.BooleanType);
			IsInfix = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			Support.MakeNewBoolean(oclParameters.Result, OclValueHelper.ValuesEqual(OclValueHelper.ComparedValue(oclParameters.Values[0]), OclValueHelper.ComparedValue(oclParameters.Values[1])));
		}
	}
}
