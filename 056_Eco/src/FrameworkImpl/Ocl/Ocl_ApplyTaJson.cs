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
	/// x.ApplyTaJson(viewModel, json): sets the values of x and of what the view model reaches from it
	/// from the JSON; the result is the text the service returns.
	/// </summary>
	public class Ocl_ApplyTaJson : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("ApplyTaJson", new IOclType[] { Support.ObjectType, Support.StringType, Support.StringType }, Support.StringType);
			NameOfParameters = new string[] { "", "viewModelName", "json" };
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IDeepCloneService cloneService = OclValueHelper.Service<IDeepCloneService>(Support, oclParameters);
			IObject obj = OclValueHelper.SourceObject(oclParameters.Values[0], oclParameters, Name);
			OclValueHelper.SetResult(Support, oclParameters, cloneService.ApplyTaJson(obj, OclValueHelper.Value(oclParameters.Values[1]) as string, OclValueHelper.Value(oclParameters.Values[2]) as string));
		}
	}
}
