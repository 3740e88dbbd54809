/*
 * Removes every occurrence of a value from a collection. Evaluate copies the source elements into
 * a new result list and skips each one whose unwrapped value ValuesEqual matches the argument's
 * value; the rest keep their order.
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
	/// list->excluding(x): the list without the elements equal to x.
	/// </summary>
	public class Ocl_Excluding : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("excluding", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType), Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElementCollection result = OclValueHelper.NewResultList(Support, oclParameters);
			// The argument is unwrapped once, outside the loop. Unlike excludes, matching here is
			// by value, so excluding 1 from 1, 2, 1 leaves 2.
			object value = OclValueHelper.Value(oclParameters.Values[1]);
			foreach (IElement element in OclValueHelper.Elements(oclParameters.Values[0]))
			{
				if (!OclValueHelper.ValuesEqual(OclValueHelper.Value(element), value))
					result.Add(element);
			}
		}
	}
}
