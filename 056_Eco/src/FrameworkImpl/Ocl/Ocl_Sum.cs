/*
 * Adds up the numbers of a collection, keeping an exact decimal total until a double or float
 * element appears and then returning the double total instead.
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
	/// list->sum: the sum of the numbers in the list, of the element type; null elements are skipped
	/// and an empty list gives 0.
	/// </summary>
	public class Ocl_Sum : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("sum", new IOclType[] { Support.GetOclTypeFor(Support.TypeSystem.PredefinedTypes.RootClassType.CollectionType) }, OclResultTypeDeduceMethod.SameAsListElementOfSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			decimal sum = 0;
			// The double total collects every value, including those before the first double or
			// float, so switching to it loses no earlier element.
			double realSum = 0;
			bool real = false;
			foreach (IElement element in OclValueHelper.Elements(oclParameters.Values[0]))
			{
				object value = OclValueHelper.Value(element);
				if (value == null)
					continue;
				if (!OclValueHelper.IsNumber(value))
					throw OclValueHelper.Error(oclParameters, "sum needs numbers, not " + value.GetType().Name);
				if (value is double || value is float)
					real = true;
				realSum += Convert.ToDouble(value, CultureInfo.InvariantCulture);
				// Once real is set, the decimal total stops growing and is not used for the
				// result.
				if (!real)
					sum += OclValueHelper.ToDecimal(value);
			}
			// Example: [1, 2] gives decimal 3; [1, 2.5] gives double 3.5.
			OclValueHelper.SetResult(Support, oclParameters, real ? realSum : sum);
		}
	}
}
