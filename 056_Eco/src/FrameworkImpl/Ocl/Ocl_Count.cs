/*
 * Counts the matching elements of a collection. Init registers count with a collection source, an
 * object argument and an Integer result; Evaluate walks the source and tallies each element whose
 * value ValuesEqual finds equal to the argument's value.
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
	/// list->count(x): how many elements equal x.
	/// </summary>
	public class Ocl_Count : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("count", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, Support.IntegerType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			object value = OclValueHelper.Value(oclParameters.Values[1]);
			int result = 0;
			foreach (IElement element in OclValueHelper.Elements(oclParameters.Values[0]))
			{
				// Elements are compared by their unwrapped values, not by element identity, so
				// counting 1 in the list 1, 2, 1 gives 2.
				if (OclValueHelper.ValuesEqual(OclValueHelper.Value(element), value))
					result++;
			}
			OclValueHelper.SetResult(Support, oclParameters, result);
		}
	}
}
