/*
 * Registers "maxValue" on collections. It finds the largest element in one linear pass, keeping
 * the element with the biggest value seen so far.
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
	/// list->maxValue: the largest non-null value of the list; null for an empty list.
	/// </summary>
	public class Ocl_MaxValue : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("maxValue", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, OclResultTypeDeduceMethod.SameAsListElementOfSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement best = null;
			foreach (IElement element in OclValueHelper.Elements(oclParameters.Values[0]))
			{
				object value = OclValueHelper.Value(element);
				// Null values are skipped, and the strict > keeps the first of equal maxima; for
				// values 3, null, 7, 7 the first 7 wins. A list of only nulls gives a null result.
				if (value != null && (best == null || OclValueHelper.Compare(value, OclValueHelper.Value(best), oclParameters.Result.Position) > 0))
					best = element;
			}
			OclValueHelper.SetElementResult(Support, oclParameters, best);
		}
	}
}
