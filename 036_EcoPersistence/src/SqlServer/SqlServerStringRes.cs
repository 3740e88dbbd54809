/*
 * Declares an empty sealed class whose only member is a public parameterless constructor.
 */
using Eco.Globalization;

namespace Eco.Persistence.SqlServer
{
	public sealed class SqlServerStringRes
	{
		public SqlServerStringRes()
		{
		}
	}
}
