/*
 * Tests whether a collection has no elements. Init registers isEmpty with a collection source and
 * a Boolean result, and Evaluate fetches the list through OclValueHelper.List.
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
	/// list->isEmpty: true when the list has no elements (or is null).
	/// </summary>
	public class Ocl_IsEmpty : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("isEmpty", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElementCollection list = OclValueHelper.List(oclParameters.Values[0]);
			// A null list counts as empty, so when no list can be obtained the answer is true
			// rather than a failure.
			Support.MakeNewBoolean(oclParameters.Result, list == null || list.Count == 0);
		}
	}
}
