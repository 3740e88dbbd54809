/*
 * Reports how many elements a collection holds as an OCL Integer, treating a missing collection as
 * empty.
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
	/// list->size: the number of elements; 0 for null.
	/// </summary>
	public class Ocl_Size : OclOperationBase
	{
		protected override void Init()
		{
			// The source is the only parameter; the result is always Integer, not deduced from the
			// source.
			InternalInit("size", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, Support.IntegerType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElementCollection list = OclValueHelper.List(oclParameters.Values[0]);
			// Example: a list of three elements gives 3; a null source gives 0.
			OclValueHelper.SetResult(Support, oclParameters, list == null ? 0 : list.Count);
		}
	}
}
