/*
 * Registers an OCL operation that passes a server side view model name to the view model reference
 * service's RunServerSideViewModelNow. It returns the source reference, so other calls on selfVM
 * can follow.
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
	/// selfVM.RunServerSideViewModelNow(name): runs the server side view model of that name now; the
	/// result is selfVM.
	/// </summary>
	public class Ocl_OnViewModelReference_RunServerSideViewModelNow : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("RunServerSideViewModelNow", new IOclType[] { Support.ViewModelReferenceType, Support.StringType }, OclResultTypeDeduceMethod.SameAsSource);
			// The empty first name belongs to the source; serverSideViewModelName matches the
			// StringType argument.
			NameOfParameters = new string[] { "", "serverSideViewModelName" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			// A name that is not a string reaches the service as null. The reference is set as the
			// result only after the service returns.
			service.RunServerSideViewModelNow(vmref, OclValueHelper.Value(oclParameters.Values[1]) as string);
			oclParameters.Result.SetReferenceElement(sourcevalue);
		}
	}
}
