using System.Text.RegularExpressions;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// s->sqlLikeCaseInsensitive(pattern): sqlLike without regard to case (OCL-PS compares the
	/// upper-cased text).
	/// </summary>
	public class Ocl_SqlLikeCaseInsensitive : Ocl_SqlLike
	{
		protected override string OperationName
		{
			get { return "sqlLikeCaseInsensitive"; }
		}

		protected override RegexOptions Options
		{
			get { return RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant; }
		}
	}
}
