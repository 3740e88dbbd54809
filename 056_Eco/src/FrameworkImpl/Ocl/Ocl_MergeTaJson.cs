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
	/// x.MergeTaJson(viewModel, json): merges the JSON into x and what the view model reaches from it,
	/// keeping values the JSON does not mention; the result is the text the service returns.
	/// </summary>
	public class Ocl_MergeTaJson : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("MergeTaJson", new IOclType[] { Support.ObjectType, Support.StringType, Support.StringType }, Support.StringType);
			NameOfParameters = new string[] { "", "viewModelName", "json" };
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IDeepCloneService cloneService = OclValueHelper.Service<IDeepCloneService>(Support, oclParameters);
			IObject obj = OclValueHelper.SourceObject(oclParameters.Values[0], oclParameters, Name);
			OclValueHelper.SetResult(Support, oclParameters, cloneService.MergeTaJson(obj, OclValueHelper.Value(oclParameters.Values[1]) as string, OclValueHelper.Value(oclParameters.Values[2]) as string));
		}
	}
}
