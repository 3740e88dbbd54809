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
	/// x.DeepClone(viewModel): a copy of x and of the objects the view model reaches from it, made by
	/// the deep clone service.
	/// </summary>
	public class Ocl_DeepClone : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("DeepClone", new IOclType[] { Support.ObjectType, Support.StringType }, OclResultTypeDeduceMethod.SameAsSource);
			NameOfParameters = new string[] { "", "viewModelName" };
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IDeepCloneService cloneService = OclValueHelper.Service<IDeepCloneService>(Support, oclParameters);
			IObject obj = OclValueHelper.SourceObject(oclParameters.Values[0], oclParameters, Name);
			IObject copy = cloneService.DeepClone(obj, OclValueHelper.Value(oclParameters.Values[1]) as string);
			OclValueHelper.SetElementResult(Support, oclParameters, copy);
		}
	}
}
