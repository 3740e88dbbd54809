using Eco.Ocl.Impl;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// x.safeCast(T): x seen as a T, null when it is not one (oclAsType under the name the model
	/// layer's expressions use).
	/// </summary>
	public class Ocl_SafeCast : Ocl_OclAsType
	{
		protected override void Init()
		{
			InternalInit("safeCast", new IOclType[] { Support.ObjectType, Support.ObjectType }, OclResultTypeDeduceMethod.SameAsArg2);
		}
	}
}
