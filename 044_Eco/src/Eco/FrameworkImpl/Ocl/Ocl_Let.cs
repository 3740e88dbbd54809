using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// let x = value in body. The evaluator binds the variable before the body is evaluated; the
	/// only argument is the body, and its value is the result.
	/// </summary>
	public class Ocl_Let : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("let", new IOclType[] { Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
			NameOfParameters = new string[] { "body" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			oclParameters.Result.SetReferenceElement(oclParameters.Values[0].Element);
		}
	}
}
