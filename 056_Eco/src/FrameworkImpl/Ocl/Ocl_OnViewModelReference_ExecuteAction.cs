/*
 * Registers "ExecuteAction" on a view model reference with a view model class name and an action
 * name. Evaluation hands both strings and the reference to
 * IViewModelReferenceService.ExecuteAction.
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
	/// selfVM.ExecuteAction(viewModelClass, action): runs the action of the view model class; the
	/// result is selfVM.
	/// </summary>
	public class Ocl_OnViewModelReference_ExecuteAction : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("ExecuteAction", new IOclType[] { Support.ViewModelReferenceType, Support.StringType, Support.StringType }, OclResultTypeDeduceMethod.SameAsSource);
			NameOfParameters = new string[] { "", "viewModelClassName", "actionName" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			// The is-test covers both a null source element and a value of another type, so either
			// gives the same error before the service is looked up.
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			service.ExecuteAction(vmref, OclValueHelper.Value(oclParameters.Values[1]) as string, OclValueHelper.Value(oclParameters.Values[2]) as string);
			// The source element itself, not a new value, is set as the result, so further calls
			// on selfVM can follow.
			oclParameters.Result.SetReferenceElement(sourcevalue);
		}
	}
}
