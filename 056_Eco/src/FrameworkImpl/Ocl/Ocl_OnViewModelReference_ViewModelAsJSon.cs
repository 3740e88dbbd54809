/*
 * Registers an OCL operation that passes a view model name and a root object to the service's
 * ViewModelAsJSon and returns the string it produces.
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
	/// selfVM.ViewModelAsJSon(viewModel, root): the view model on the root object as JSON text.
	/// </summary>
	public class Ocl_OnViewModelReference_ViewModelAsJSon : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("ViewModelAsJSon", new IOclType[] { Support.ViewModelReferenceType, Support.StringType, Support.ObjectType }, Support.StringType);
			// The argument order is name first, then root, the reverse of Navigate.
			NameOfParameters = new string[] { "", "viewModelName", "root" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			Eco.Services.IViewModelReferenceService_net45Part service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			// A null service stops evaluation with an OCL error naming the operation, before any
			// argument is read.
			if (service == null)
				throw OclValueHelper.Error(oclParameters, "The view model reference service does not support " + Name);
			// A name that is not a string, or a root that is not an IObject, reaches the service
			// as null.
			OclValueHelper.SetResult(Support, oclParameters, service.ViewModelAsJSon(vmref, OclValueHelper.Value(oclParameters.Values[1]) as string, oclParameters.Values[2].Element as IObject));
		}
	}
}
