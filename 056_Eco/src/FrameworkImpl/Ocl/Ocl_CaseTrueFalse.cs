using Eco.Ocl.Impl;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// b.casetruefalse(whenTrue, whenFalse): whenTrue when b is true, else whenFalse (the if of a
	/// Boolean written as an operation on it).
	/// </summary>
	public class Ocl_CaseTrueFalse : Ocl_if
	{
		protected override void Init()
		{
			InternalInit("casetruefalse", new IOclType[] { Support.BooleanType, Support.ObjectType, Support.ObjectType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
			NameOfParameters = new string[] { "value", "whenTrue", "whenFalse" };
		}
	}
}
