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
	/// x.base: the object x seen as its superclass, so that a method called on it runs the superclass
	/// implementation; null for a class without superclass.
	/// </summary>
	public class Ocl_Base : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("base", new IOclType[] { Support.ObjectType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
		}

		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			IOclType source = oclParameters.Values[0].OclType;
			IClass type = source != null && source.HasUmlType() ? source.UMLType as IClass : null;
			if (type == null || type.SuperClass == null)
				return null;
			return Support.GetOclTypeFor(type.SuperClass);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement element = oclParameters.Values[0].Element;
			if (OclValueHelper.Value(element) == null || oclParameters.Result.OclType == null)
				OclValueHelper.SetResult(Support, oclParameters, null);
			else
				oclParameters.Result.SetReferenceElement(element);
		}
	}
}
