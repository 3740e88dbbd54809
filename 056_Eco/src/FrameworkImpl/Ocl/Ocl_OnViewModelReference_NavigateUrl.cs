/*
 * Registers the one-argument form of NavigateUrl, which passes a URL string to the view model
 * reference service and returns the source reference so the expression can go on.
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
	/// selfVM.NavigateUrl(url): opens the URL in a new tab; the result is selfVM.
	/// </summary>
	public class Ocl_OnViewModelReference_NavigateUrl : OclOperationBase
	{
		protected override void Init()
		{
			// Ocl_OnViewModelReference_NavigateUrloverload registers the same name with an extra
			// Boolean parameter, so the two forms differ by their argument list.
			InternalInit("NavigateUrl", new IOclType[] { Support.ViewModelReferenceType, Support.StringType }, OclResultTypeDeduceMethod.SameAsSource);
			NameOfParameters = new string[] { "", "url" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			// This form calls the service's two-argument NavigateUrl. A url that is not a string
			// becomes null.
			service.NavigateUrl(vmref, OclValueHelper.Value(oclParameters.Values[1]) as string);
			oclParameters.Result.SetReferenceElement(sourcevalue);
		}
	}
}
