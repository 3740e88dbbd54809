using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// x.oclType: the name of the type of x (empty for null). Compared with a type (x.oclType = Span)
	/// it is equal to the type it names.
	/// </summary>
	public class Ocl_OclType : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("oclType", new IOclType[] { Support.ObjectType }, Support.StringType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IClassifier actual = OclValueHelper.ValueType(oclParameters.Values[0].Element);
			OclValueHelper.SetResult(Support, oclParameters, actual != null ? actual.Name : "");
		}
	}
}
