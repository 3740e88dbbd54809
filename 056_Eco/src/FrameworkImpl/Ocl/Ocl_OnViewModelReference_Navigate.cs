/*
 * Registers an OCL operation that passes a root object and a view model name to the view model
 * reference service's Navigate. It then returns the view model reference unchanged so more calls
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
	/// selfVM.Navigate(root, viewModel): shows the view model with the root object; the result is
	/// selfVM.
	/// </summary>
	public class Ocl_OnViewModelReference_Navigate : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("Navigate", new IOclType[] { Support.ViewModelReferenceType, Support.ObjectType, Support.StringType }, OclResultTypeDeduceMethod.SameAsSource);
			// The names line up with the types above: source, root object, view model name.
			NameOfParameters = new string[] { "", "root", "viewModelName" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			IViewModelReferenceService service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			// The root is taken with as IObject and the name with as string, so arguments of the
			// wrong kind become null.
			service.Navigate(vmref, oclParameters.Values[1].Element as IObject, OclValueHelper.Value(oclParameters.Values[2]) as string);
			oclParameters.Result.SetReferenceElement(sourcevalue);
		}
	}
}
