using Eco.ObjectRepresentation;
using Eco.Ocl.Support;
using Eco.Services;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// obj.externalId: the object's external id (IExternalIdService.IdForObject); null gives the
	/// empty string (008's auto forms link objects by it).
	/// </summary>
	public class Ocl_ExternalId : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("externalId", new IOclType[] { Support.ObjectType }, Support.StringType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IObject obj = oclParameters.Values[0].Element as IObject;
			string result = "";
			if (obj != null && obj.AsObject != null)
				result = OclValueHelper.Service<IExternalIdService>(Support, oclParameters).IdForObject(obj);
			OclValueHelper.SetResult(Support, oclParameters, result);
		}
	}
}
