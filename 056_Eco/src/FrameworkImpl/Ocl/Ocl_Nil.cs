using Eco.Ocl.Impl;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// nil: no object (an empty single link, as in "if ... then self.SuperClass else nil endif").
	/// Its type is the untyped object type, so an if takes the type of its other branch.
	/// </summary>
	public class Ocl_Nil : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("nil", new IOclType[] { Support.ObjectType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
		}

		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			return Support.ObjectType;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			oclParameters.Result.SetReferenceElement(null);
		}
	}
}
