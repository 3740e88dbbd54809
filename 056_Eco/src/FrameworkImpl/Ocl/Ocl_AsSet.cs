/*
 * Defines asSet, which copies the source collection into a new result list of the same type and
 * drops any element equal to one already kept.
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
	/// list->asSet: the elements without repeats, in the order they first occur.
	/// </summary>
	public class Ocl_AsSet : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("asSet", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			List<IElement> kept = new List<IElement>();
			foreach (IElement element in OclValueHelper.Elements(oclParameters.Values[0]))
			{
				// Equality is OclValueHelper.ValuesEqual on element values, so an integer 1 and a
				// real 1.0 count as repeats; scanning the kept list for every element makes this
				// quadratic in list length.
				if (!OclValueHelper.Contains(kept, element))
				{
					kept.Add(element);
					result.Add(element);
				}
			}
		}
	}
}
