using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// selfVM.RestGet(endpoint, user, pwd, nestingWithParams): sends an HTTP GET; the result is the response text.
	/// </summary>
	public class Ocl_OnViewModelReference_RestGet : Ocl_OnViewModelReference_RestBase
	{
		protected override string OperationName { get { return "RestGet"; } }

		protected override object Call(IViewModelReferenceService_net45Part service, ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
		{
			return service.RestGet(vmref, endpoint, user, pwd, nestingWithParams);
		}
	}
}
