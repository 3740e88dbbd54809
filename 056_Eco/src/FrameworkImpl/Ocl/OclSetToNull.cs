/*
 * Defines setToNull, an operation with side effects that clears the attribute or link element its
 * source expression ends in and returns that same element as the result.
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
	/// x.setToNull: sets the attribute or single link x ends in to null; the result is x.
	/// </summary>
	public class OclSetToNull : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("setToNull", new IOclType[] { Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			// Checked first so that nothing is written when the action language has model side
			// effects turned off.
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IElement target = oclParameters.Values[0].Element;
			if (target == null || !target.Mutable || target.ReadOnly)
				throw OclValueHelper.Error(oclParameters, "setToNull needs an attribute or link that can be written");
			target.AsObject = null;
			oclParameters.Result.SetReferenceElement(target);
		}
	}
}
