using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// selfVM.RestXxx(endpoint, user, pwd, nestingWithParams): an HTTP call to the endpoint with the
	/// parameters found in the nesting, made by the view model reference service. Subclasses give the
	/// operation name and the service call.
	/// </summary>
	public abstract class Ocl_OnViewModelReference_RestBase : OclOperationBase
	{
		protected abstract string OperationName { get; }
		protected abstract object Call(IViewModelReferenceService_net45Part service, ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams);

		/// <summary>The result type: the response text.</summary>
		protected virtual IOclType ResultType { get { return Support.StringType; } }

		protected override void Init()
		{
			InternalInit(OperationName, new IOclType[] { Support.ViewModelReferenceType, Support.StringType, Support.StringType, Support.StringType, Support.StringType }, ResultType);
			NameOfParameters = new string[] { "", "endpoint", "user", "pwd", "nestingWithParams" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IElement sourcevalue = oclParameters.Values[0].Element;
			object raw = sourcevalue == null ? null : sourcevalue.AsObject;
			if (!(raw is ViewModelReferenceType))
				throw OclValueHelper.Error(oclParameters, Name + " needs a view model reference (selfVM)");
			IViewModelReferenceService_net45Part service = OclValueHelper.Service<IViewModelReferenceService>(Support, oclParameters);
			if (service == null)
				throw OclValueHelper.Error(oclParameters, "The view model reference service does not support " + Name);
			OclValueHelper.SetResult(Support, oclParameters, Call(service, (ViewModelReferenceType)raw, OclValueHelper.Value(oclParameters.Values[1]) as string, OclValueHelper.Value(oclParameters.Values[2]) as string, OclValueHelper.Value(oclParameters.Values[3]) as string, OclValueHelper.Value(oclParameters.Values[4]) as string));
		}
	}
}
