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
	/// list->select(x | condition): the elements for which the condition is true, in their order. The
	/// evaluator calls Evaluate once per element with the element in Values[0] and the condition in
	/// Values[1].
	/// </summary>
	public class Ocl_Select : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("select", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.BooleanType }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			if (Support.GetAsBoolean(oclParameters.Values[1]))
				((IElementCollection)oclParameters.Result.Element).Add(oclParameters.Values[0].Element);
		}
	}
}
