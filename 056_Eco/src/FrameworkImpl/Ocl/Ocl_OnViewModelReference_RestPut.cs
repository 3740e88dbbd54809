using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// selfVM.RestPut(endpoint, user, pwd, nestingWithParams): sends an HTTP PUT; the result is the response text.
	/// </summary>
	public class Ocl_OnViewModelReference_RestPut : Ocl_OnViewModelReference_RestBase
	{
		protected override string OperationName { get { return "RestPut"; } }

		protected override object Call(IViewModelReferenceService_net45Part service, ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
		{
			return service.RestPut(vmref, endpoint, user, pwd, nestingWithParams);
		}
	}
}
