/*
 * Negates a number while keeping its kind: whole numbers stay integers, decimals stay decimal and
 * anything else becomes a double.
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
	/// -a: the negated number, of the type of a; null for null.
	/// </summary>
	public class Ocl_UnaryMinus : OclOperationBase
	{
		protected override void Init()
		{
			// Declared on Real, yet the result type follows the source, so an Integer operand
			// still yields an Integer.
			InternalInit("unary-", new IOclType[] { Support.RealType }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			object a = OclValueHelper.Value(oclParameters.Values[0]);
			// Example: 5 gives -5 as a long, 2.5m gives -2.5m, and a float 1.5 gives -1.5 as a
			// double.
			if (a == null)
				OclValueHelper.SetResult(Support, oclParameters, null);
			else if (OclValueHelper.IsIntegerValue(a))
				OclValueHelper.SetResult(Support, oclParameters, -Convert.ToInt64(a, CultureInfo.InvariantCulture));
			else if (a is decimal)
				OclValueHelper.SetResult(Support, oclParameters, -(decimal)a);
			else
				OclValueHelper.SetResult(Support, oclParameters, -Convert.ToDouble(a, CultureInfo.InvariantCulture));
		}
	}
}
