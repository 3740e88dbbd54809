using System.Text.RegularExpressions;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// s->sqlLike(pattern): the match of SQL's LIKE (% any text, _ one character), which OCL-PS
	/// sends to the database as LIKE; in memory case matters. False when s is null.
	/// </summary>
	public class Ocl_SqlLike : OclOperationBase
	{
		protected virtual string OperationName
		{
			get { return "sqlLike"; }
		}

		protected virtual RegexOptions Options
		{
			get { return RegexOptions.Singleline; }
		}

		protected override void Init()
		{
			InternalInit(OperationName, new IOclType[] { Support.StringType, Support.StringType }, Support.BooleanType);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			string value = OclValueHelper.Value(oclParameters.Values[0]) as string;
			string pattern = OclValueHelper.Value(oclParameters.Values[1]) as string ?? "";
			Support.MakeNewBoolean(oclParameters.Result, value != null && Regex.IsMatch(value, SymbolImplementationUtils.FixSQLRegExp(pattern), Options));
		}
	}
}
