/*
 * Tests membership in a collection. Init registers includes with a collection source, an object
 * argument and a Boolean result, and Evaluate answers with OclValueHelper.Contains.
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
	/// list->includes(x): true when an element of the list equals x.
	/// </summary>
	public class Ocl_Includes : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("includes", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			// The argument is passed as its element, not unwrapped, exactly as excludes does
			// before negating, so the two give opposite answers for the same inputs.
			Support.MakeNewBoolean(oclParameters.Result, OclValueHelper.Contains(OclValueHelper.Elements(oclParameters.Values[0]), oclParameters.Values[1].Element));
		}
	}
}
