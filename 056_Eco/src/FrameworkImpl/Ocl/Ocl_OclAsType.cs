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
	/// x.oclAsType(T): x seen as a T; null when x is not of the type T or a subtype.
	/// </summary>
	public class Ocl_OclAsType : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("oclAsType", new IOclType[] { Support.ObjectType, Support.ObjectType }, OclResultTypeDeduceMethod.SameAsArg2);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IClassifier type = OclValueHelper.TypeArgument(oclParameters.Values[1]);
			IElement element = oclParameters.Values[0].Element;
			IClassifier actual = OclValueHelper.ValueType(element);
			if (actual != null && type != null && (actual == type || actual.ConformsTo(type)))
				oclParameters.Result.SetReferenceElement(element);
			else
				OclValueHelper.SetResult(Support, oclParameters, null);
		}
	}
}
