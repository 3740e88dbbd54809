using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// selfVM.RestPatch(endpoint, user, pwd, nestingWithParams): sends an HTTP PATCH; the result is the response text.
	/// </summary>
	public class Ocl_OnViewModelReference_RestPatch : Ocl_OnViewModelReference_RestBase
	{
		protected override string OperationName { get { return "RestPatch"; } }

		protected override object Call(IViewModelReferenceService_net45Part service, ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
		{
			return service.RestPatch(vmref, endpoint, user, pwd, nestingWithParams);
		}
	}
}
