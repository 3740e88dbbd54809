/*
 * Copies values from a source object into a destination object through a named view model, handing
 * the work to the deep-clone service and returning its success as a Boolean.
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
	/// x.Transform(viewModel, destination): copies the values the view model reaches from x into the
	/// destination object; true when it succeeded.
	/// </summary>
	public class Ocl_Transform : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("Transform", new IOclType[] { Support.ObjectType, Support.StringType, Support.ObjectType }, Support.BooleanType);
			// The empty first name stands for the source; the other two name the view model and
			// destination parameters.
			NameOfParameters = new string[] { "", "viewModelName", "destination" };
			// Flags that evaluating the operation modifies objects.
			ModifiesSource = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			// The side-effect check comes first, ahead of the service lookup and the resolution of
			// both objects.
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IDeepCloneService cloneService = OclValueHelper.Service<IDeepCloneService>(Support, oclParameters);
			IObject obj = OclValueHelper.SourceObject(oclParameters.Values[0], oclParameters, Name);
			IObject destination = OclValueHelper.SourceObject(oclParameters.Values[2], oclParameters, Name);
			Support.MakeNewBoolean(oclParameters.Result, cloneService.Transform(obj, OclValueHelper.Value(oclParameters.Values[1]) as string, destination));
		}
	}
}
