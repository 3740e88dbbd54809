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
	/// list->forAll(x | condition): true when the condition is true for every element; true for an
	/// empty list.
	/// </summary>
	public class Ocl_ForAll : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("forAll", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.BooleanType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			if (!Support.GetAsBoolean(oclParameters.Values[1]))
				oclParameters.Result.Element.AsObject = false;
		}
	}
}
