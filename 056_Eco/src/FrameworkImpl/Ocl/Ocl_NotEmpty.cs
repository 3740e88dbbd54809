/*
 * Registers "notEmpty" on collections. It fetches the source as an element collection and tests
 * its count.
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
	/// list->notEmpty: true when the list has elements.
	/// </summary>
	public class Ocl_NotEmpty : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("notEmpty", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElementCollection list = OclValueHelper.List(oclParameters.Values[0]);
			// A source that OclValueHelper.List gives back as null is treated as empty, so the
			// result is false rather than an exception.
			Support.MakeNewBoolean(oclParameters.Result, list != null && list.Count > 0);
		}
	}
}
