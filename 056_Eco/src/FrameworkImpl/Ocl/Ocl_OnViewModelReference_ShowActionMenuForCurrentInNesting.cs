/*
 * Registers an OCL operation that passes a nesting name to the view model reference service's
 * ShowActionMenuForCurrentInNesting. It returns the service's Boolean answer instead of the
 * reference.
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
	/// selfVM.ShowActionMenuForCurrentInNesting(nesting): opens the action menu of the current row of
	/// the nesting; true when it was shown.
	/// </summary>
	public class Ocl_OnViewModelReference_ShowActionMenuForCurrentInNesting : OclOperationBase
	{
		protected override void Init()
		{
			// The result is BooleanType rather than SameAsSource, so this operation ends a selfVM
			// chain: nothing that needs a view model reference can follow it.
			InternalInit("ShowActionMenuForCurrentInNesting", new IOclType[] { Support.ViewModelReferenceType, Support.StringType }, Support.BooleanType);
			NameOfParameters = new string[] { "", "nestingName" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			// MakeNewBoolean writes the service's bool into the result. A nesting name that is not
			// a string is passed to the service as null.
			Support.MakeNewBoolean(oclParameters.Result, service.ShowActionMenuForCurrentInNesting(vmref, OclValueHelper.Value(oclParameters.Values[1]) as string));
		}
	}
}
