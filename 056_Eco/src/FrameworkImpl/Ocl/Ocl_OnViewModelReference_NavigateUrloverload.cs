/*
 * Registers the three-argument form of NavigateUrl, which passes a URL and a Boolean to the view
 * model reference service and returns the source reference for chaining.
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
	/// selfVM.NavigateUrl(url, openNewTab): opens the URL, in a new tab or in the current one; the
	/// result is selfVM.
	/// </summary>
	public class Ocl_OnViewModelReference_NavigateUrloverload : OclOperationBase
	{
		protected override void Init()
		{
			// This uses the same operation name as the one-argument NavigateUrl; the added
			// BooleanType parameter is what sets this form apart.
			InternalInit("NavigateUrl", new IOclType[] { Support.ViewModelReferenceType, Support.StringType, Support.BooleanType }, OclResultTypeDeduceMethod.SameAsSource);
			NameOfParameters = new string[] { "", "url", "openNewTab" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			// GetAsBoolean reads the third value, openNewTab, for the service call. The url goes
			// through as string, so a non-string gives null.
			service.NavigateUrl(vmref, OclValueHelper.Value(oclParameters.Values[1]) as string, Support.GetAsBoolean(oclParameters.Values[2]));
			oclParameters.Result.SetReferenceElement(sourcevalue);
		}
	}
}
