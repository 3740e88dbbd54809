using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// selfVM.RestDelete(endpoint, user, pwd, nestingWithParams): sends an HTTP DELETE; the result is the response text.
	/// </summary>
	public class Ocl_OnViewModelReference_RestDelete : Ocl_OnViewModelReference_RestBase
	{
		protected override string OperationName { get { return "RestDelete"; } }

		protected override object Call(IViewModelReferenceService_net45Part service, ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
		{
			return service.RestDelete(vmref, endpoint, user, pwd, nestingWithParams);
		}
	}
}
