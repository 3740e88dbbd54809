/*
 * Registers "ExecuteCurrentActionAgainOnce" on a view model reference with no further arguments.
 * Evaluation validates the source, asks IViewModelReferenceService to repeat the current action
 * and returns the reference unchanged.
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
	/// selfVM.ExecuteCurrentActionAgainOnce: runs the action being executed once more when it ends; the
	/// result is selfVM.
	/// </summary>
	public class Ocl_OnViewModelReference_ExecuteCurrentActionAgainOnce : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("ExecuteCurrentActionAgainOnce", new IOclType[] { Support.ViewModelReferenceType }, OclResultTypeDeduceMethod.SameAsSource);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			// A null source element and a value that is not a reference both fail this test and
			// raise the same error.
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			// The service is fetched only after the source is validated, so an invalid source
			// raises its error without the lookup.
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			service.ExecuteCurrentActionAgainOnce(vmref);
			oclParameters.Result.SetReferenceElement(sourcevalue);
		}
	}
}
