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
	/// selfVM.RestPut(endpoint, user, pwd, nestingWithParams): sends an HTTP PUT to the endpoint with
	/// the parameters found in the nesting; the result is the response text.
	/// </summary>
	public class Ocl_OnViewModelReference_RestPut : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("RestPut", new IOclType[] { Support.ViewModelReferenceType, Support.StringType, Support.StringType, Support.StringType, Support.StringType }, Support.StringType);
			NameOfParameters = new string[] { "", "endpoint", "user", "pwd", "nestingWithParams" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			ViewModelReferenceType vmref = (ViewModelReferenceType)raw;
			Eco.Services.IViewModelReferenceService_net45Part service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters) as Eco.Services.IViewModelReferenceService_net45Part;
			if (service == null)
				throw OclValueHelper.Error(oclParameters, "The view model reference service does not support " + Name);
			OclValueHelper.SetResult(Support, oclParameters, service.RestPut(vmref, OclValueHelper.Value(oclParameters.Values[1]) as string, OclValueHelper.Value(oclParameters.Values[2]) as string, OclValueHelper.Value(oclParameters.Values[3]) as string, OclValueHelper.Value(oclParameters.Values[4]) as string));
		}
	}
}
