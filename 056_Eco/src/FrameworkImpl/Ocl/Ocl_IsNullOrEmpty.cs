using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// s->isNullOrEmpty: true when the string is null or has no characters.
	/// </summary>
	public class Ocl_IsNullOrEmpty : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("isNullOrEmpty", new IOclType[] { Support.StringType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			Support.MakeNewBoolean(oclParameters.Result, string.IsNullOrEmpty(OclValueHelper.Value(oclParameters.Values[0]) as string));
		}
	}
}
