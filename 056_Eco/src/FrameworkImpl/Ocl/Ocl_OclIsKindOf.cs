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
	/// x.oclIsKindOf(T): true when x is of the type T or of a subtype of T; false for null.
	/// </summary>
	public class Ocl_OclIsKindOf : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("oclIsKindOf", new IOclType[] { Support.ObjectType, Support.ObjectType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IClassifier type = OclValueHelper.TypeArgument(oclParameters.Values[1]);
			IElement element = oclParameters.Values[0].Element;
			IClassifier actual = OclValueHelper.ValueType(element);
			Support.MakeNewBoolean(oclParameters.Result, actual != null && type != null && (actual == type || actual.ConformsTo(type)));
		}
	}
}
