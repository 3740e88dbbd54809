/*
 * Registers the infix "<=" operator on any two values and evaluates it through
 * OclValueHelper.Compare, accepting a zero or negative result.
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
	/// a <= b on numbers, strings, dates and other comparable values; false when either is null.
	/// </summary>
	public class Ocl_LessOrEqual : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("<=", new IOclType[] { Support.ObjectType, Support.ObjectType }, Support.BooleanType);
			IsInfix = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			object a = OclValueHelper.Value(oclParameters.Values[0]);
			object b = OclValueHelper.Value(oclParameters.Values[1]);
			// When the parameters are of the TBoldOclSymbolParameters kind, their Pos is handed to
			// Compare; otherwise Compare gets position 0.
			TBoldOclSymbolParameters symbolParameters = oclParameters as TBoldOclSymbolParameters;
			// Both null checks come before Compare, so a null on either side gives false, even
			// when both sides are null.
			bool result = a != null && b != null && OclValueHelper.Compare(a, b, symbolParameters != null ? symbolParameters.Pos : 0) <= 0;
			Support.MakeNewBoolean(oclParameters.Result, result);
		}
	}
}
