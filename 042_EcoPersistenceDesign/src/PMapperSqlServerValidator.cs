/*
 * Adds a design-time hint when the validated component is a SqlConnection with an empty connection
 * string.
 */
using Eco.Handles.Design;
using System.ComponentModel;
using Microsoft.Data.SqlClient;
using Eco.Persistence;

namespace Eco.Persistence.Design
{
	public class PMapperSqlServerValidator: IFormValidator
	{
		public void ValidateComponent(FormValidatorArgs args)
		{
			var conn = args.Component as SqlConnection;
			if (conn != null)
			{
				if (conn.ConnectionString.Length==0)
					args.Report.AddHint(conn, PersistenceStringRes.ConnectionStringNotSet);
			}
		}
		
	}
}
