using Eco.Ocl.Impl;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// s.replace(old, new): the string with every occurrence of old replaced by new (ordinal); null
	/// for null.
	/// </summary>
	public class Ocl_Replace : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("replace", new IOclType[] { Support.StringType, Support.StringType, Support.StringType }, Support.StringType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			string s = OclValueHelper.Value(oclParameters.Values[0]) as string;
			string oldValue = OclValueHelper.Value(oclParameters.Values[1]) as string;
			string newValue = OclValueHelper.Value(oclParameters.Values[2]) as string;
			OclValueHelper.SetResult(Support, oclParameters, s == null || string.IsNullOrEmpty(oldValue) ? s : s.Replace(oldValue, newValue ?? ""));
		}
	}
}
