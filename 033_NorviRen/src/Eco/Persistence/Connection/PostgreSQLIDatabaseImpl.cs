/*
 * Adapts an Npgsql connection to the persistence layer's database abstraction, built by the
 * PostgreSQL mapper in this document with a connection, a SqlDatabaseConfig and the
 * information-schema flag. CreateCommand binds each new NpgsqlCommand to the shared connection and
 * to whichever transaction is active, then wraps it in SqlIQueryImpl, which creates
 * NpgsqlParameter objects. AllTableNames runs one query to list table names, and
 * GetIndexDefsForTable returns a table shaped for index definitions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Npgsql;
using Eco.Persistence.Connection;
using Eco.Support;

namespace Eco.Persistence.Connection
{
	public sealed class PostgreSQLIDatabaseImpl : AbstractIDatabaseImpl
	{
		private NpgsqlConnection m_Connection;
		/// <summary>
		/// Chooses the table-listing SQL in AllTableNames: true queries INFORMATION_SCHEMA.TABLES,
		/// false sends SHOW TABLES.
		/// </summary>
		private bool m_UseInformationSchema;

		public PostgreSQLIDatabaseImpl(NpgsqlConnection connection, SqlDatabaseConfig config, bool useInformationSchema) : base(config)
		{
			this.m_Connection = connection;
			this.m_UseInformationSchema = useInformationSchema;
		}

		public override IDbConnection DbConnection
		{
			get
			{
				return m_Connection;
			}
		}

		/// <summary>
		/// Columns made through this overload are read-only.
		/// </summary>
		public static DataColumn CreateColumn(string name, string dataType)
		{
			return PostgreSQLIDatabaseImpl.CreateColumn(name, dataType, true);
		}

		public static DataColumn CreateColumn(string name, string dataType, bool readOnly)
		{
			DataColumn dataColumn = new DataColumn();
			dataColumn.ColumnName = name;
			// Type.GetType resolves the name at run time, so dataType must be a name it can find,
			// such as "System.String".
			dataColumn.DataType = Type.GetType(dataType);
			dataColumn.ReadOnly = readOnly;
			dataColumn.Unique = false;
			return dataColumn;
		}

		public override DataTable GetIndexDefsForTable(string tableName)
		{
			string sql = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = '{0}' AND TABLE_NAME = '{1}'", new object[2] { m_Connection.Database, tableName });
			// The returned table has the two string columns IndexName and ColumnName and no rows.
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add(PostgreSQLIDatabaseImpl.CreateColumn("IndexName", "System.String"));
			dataTable.Columns.Add(PostgreSQLIDatabaseImpl.CreateColumn("ColumnName", "System.String"));
			return dataTable;
		}

		public override IList<string> AllTableNames(string pattern)
		{
			this.EnsureConnected();
			IList<string> list = new List<string>();
			IQuery query = this.GetQuery();
			try
			{
				string commandText;
				if (this.m_UseInformationSchema)
				{
					// Only base tables in the public schema are listed, so views are left out.
					commandText = string.Format("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = '{0}' AND TABLE_TYPE = 'BASE TABLE'", "public");
				}
				else
					commandText = "SHOW TABLES";

				query.AssignSqlText(commandText);
				query.Open();
				while (!query.Eof)
				{
					string str = (string) query[0].Value;
					// An empty pattern keeps every name; otherwise a name is kept only when
					// EcoSupport.CaseIndependentEqual accepts it against the pattern, and no
					// wildcard handling happens here. Pattern must not be null, since its Length
					// is read.
					if (pattern.Length == 0 || EcoSupport.CaseIndependentEqual(str, pattern))
						list.Add(str);
					query.Next();
				}
			}
			finally
			{
				// Closing and releasing in finally hands the query back even when the SQL or a
				// read throws.
				query.Close();
				this.ReleaseQuery(query);
			}

			return list;
		}

		protected override AbstractIQueryImpl CreateCommand()
		{
			this.EnsureConnected();
			NpgsqlCommand command = new NpgsqlCommand();
			command.Connection = this.m_Connection;
			// An explicit transaction takes precedence over the implicit one; with neither, the
			// command is given no transaction.
			if (this.InTransaction)
				((IDbCommand) command).Transaction = this.CurrentTransaction;
			else if (this.InImplicitTransaction)
				((IDbCommand) command).Transaction = this.ImplicitTransaction;
			return new SqlIQueryImpl(command, this);
		}

		private static string ConvertParametersToQuestionMarkPrefix(string commandText, IDataParameterCollection parameters)
		{
			if (parameters == null)
				throw new ArgumentNullException("parameters");
			string text = commandText;
			StringBuilder stringBuilder = new StringBuilder();
			string prefixText;
			string parameterName;
			while (PostgreSQLIDatabaseImpl.FindFirstParam(text, out prefixText, out parameterName, out text))
			{
				IDataParameter parameter = (IDataParameter) parameters[parameterName];
				parameter.ParameterName = "?" + parameter.ParameterName;
				stringBuilder.Append(prefixText);
				stringBuilder.Append("?");
				stringBuilder.Append(parameterName);
			}

			stringBuilder.Append(text);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Returns the text unchanged, so parameter markers written in the SQL reach Npgsql as they
		/// are.
		/// </summary>
		protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
		{
			return commandText;
		}
	}

	/// <summary>
	/// Query wrapper over an NpgsqlCommand whose only override creates NpgsqlParameter objects by
	/// name.
	/// </summary>
	internal sealed class SqlIQueryImpl : AbstractIQueryImpl
	{
		private NpgsqlCommand m_Command;
		private PostgreSQLIDatabaseImpl m_ConnectionAdapter;

		public SqlIQueryImpl(NpgsqlCommand command, PostgreSQLIDatabaseImpl connectionAdapter)
			: base(command, connectionAdapter)
		{
			this.m_Command = command;
			this.m_ConnectionAdapter = connectionAdapter;
		}

		protected override IDataParameter CreateParam(string paramName)
		{
			NpgsqlParameter npgsqlParameter = new NpgsqlParameter();
			npgsqlParameter.ParameterName = paramName;
			return npgsqlParameter;
		}
	}
}
