using System.Text;
using System.Text.RegularExpressions;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// Helpers of the OCL operations that other code calls too.
	/// </summary>
	public static class SymbolImplementationUtils
	{
		/// <summary>
		/// The regular expression of an SQL LIKE pattern: % any text, _ one character, the rest
		/// literally, matched against the whole string.
		/// </summary>
		public static string FixSQLRegExp(string pattern)
		{
			StringBuilder result = new StringBuilder("^");
			foreach (char c in pattern ?? "")
			{
				if (c == '%')
					result.Append(".*");
				else if (c == '_')
					result.Append('.');
				else
					result.Append(Regex.Escape(c.ToString()));
			}
			return result.Append('$').ToString();
		}
	}
}
