/*
 * Finds the position of a value in a collection. Evaluate gets the elements, compares each
 * unwrapped value with the argument's value through ValuesEqual, and returns the first matching
 * 0-based position.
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
	/// list->indexOf(x): the 0-based index of the first element equal to x; -1 when there is none.
	/// </summary>
	public class Ocl_IndexOf : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("indexOf", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, Support.IntegerType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			List<IElement> elements = OclValueHelper.Elements(oclParameters.Values[0]);
			object value = OclValueHelper.Value(oclParameters.Values[1]);
			// -1 serves both as the not-found answer and as the loop's keep-going flag.
			int result = -1;
			// The loop stops at the first match, so searching a in a, b, a gives 0, not 2; an
			// empty list leaves -1.
			for (int i = 0; i < elements.Count && result == -1; i++)
			{
				if (OclValueHelper.ValuesEqual(OclValueHelper.Value(elements[i]), value))
					result = i;
			}
			OclValueHelper.SetResult(Support, oclParameters, result);
		}
	}
}
