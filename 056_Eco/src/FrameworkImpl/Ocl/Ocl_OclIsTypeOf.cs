/*
 * Registers "oclIsTypeOf" on any value and a type argument, and compares the value's classifier
 * with the requested one.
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
	/// x.oclIsTypeOf(T): true when x is of exactly the type T; false for null.
	/// </summary>
	public class Ocl_OclIsTypeOf : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("oclIsTypeOf", new IOclType[] { Support.ObjectType, Support.ObjectType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IClassifier type = OclValueHelper.TypeArgument(oclParameters.Values[1]);
			IElement element = oclParameters.Values[0].Element;
			IClassifier actual = OclValueHelper.ValueType(element);
			// Only reference equality of the classifiers counts, with no ConformsTo call as in
			// oclIsKindOf, so an instance of a subclass gives false; a null type argument also
			// gives false.
			Support.MakeNewBoolean(oclParameters.Result, actual != null && actual == type);
		}
	}
}
