/*
 * Registers "notNull" on any value, the boolean opposite of the isNull test, computed by checking
 * whether OclValueHelper.Value gives a non-null result.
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
	/// x.notNull: true when x has a value.
	/// </summary>
	public class Ocl_NotNull : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("notNull", new IOclType[] { Support.ObjectType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			// No type check is done, so the same test applies to any value the ObjectType
			// parameter accepts.
			Support.MakeNewBoolean(oclParameters.Result, OclValueHelper.Value(oclParameters.Values[0]) != null);
		}
	}
}
