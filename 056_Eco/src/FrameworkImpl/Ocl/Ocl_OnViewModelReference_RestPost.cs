using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// selfVM.RestPost(endpoint, user, pwd, nestingWithParams): sends an HTTP POST; the result is the response text.
	/// </summary>
	public class Ocl_OnViewModelReference_RestPost : Ocl_OnViewModelReference_RestBase
	{
		protected override string OperationName { get { return "RestPost"; } }

		protected override object Call(IViewModelReferenceService_net45Part service, ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
		{
			return service.RestPost(vmref, endpoint, user, pwd, nestingWithParams);
		}
	}
}
