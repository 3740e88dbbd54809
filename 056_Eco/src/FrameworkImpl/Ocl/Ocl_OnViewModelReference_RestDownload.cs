using Eco.Ocl.Support;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// selfVM.RestDownload(endpoint, user, pwd, nestingWithParams): an HTTP GET whose response is returned as bytes.
	/// </summary>
	public class Ocl_OnViewModelReference_RestDownload : Ocl_OnViewModelReference_RestBase
	{
		protected override string OperationName { get { return "RestDownload"; } }
		protected override IOclType ResultType { get { return Support.BlobType; } }

		protected override object Call(IViewModelReferenceService_net45Part service, ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
		{
			return service.RestDownload(vmref, endpoint, user, pwd, nestingWithParams);
		}
	}
}
