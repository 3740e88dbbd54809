/*
 * Defines newGuid, which ignores its source value and answers a newly generated GUID as a string
 * each time it is evaluated.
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
	/// newGuid: a new globally unique identifier as a string.
	/// </summary>
	public class OclNewGuid : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("newGuid", new IOclType[] { Support.ObjectType }, Support.StringType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			// Guid.ToString() with no format gives the 36-character hyphenated form.
			OclValueHelper.SetResult(Support, oclParameters, Guid.NewGuid().ToString());
		}
	}
}
