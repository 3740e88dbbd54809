/*
 * Maps string attributes to NVARCHAR(510) columns; in the registrations shown, it is the
 * SqlServer2012 choice for plain System.String. Parameters get the NVarChar provider type, and
 * DBNull stands for null in both directions.
 */
using System;
using System.Data;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.SqlServer.SqlClient
{
	/// <summary>
	/// Maps a string to a SQL Server NVARCHAR(510).
	/// </summary>
	public sealed class StringAsNVarChar510 :  AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		#region ISingleColumnAttributemapping Members

		public Type ValueType()
		{
			return typeof(String);
		}

		public string ColumnType(int length)
		{
			// The size is fixed at 510 characters whatever length the model requests, so longer
			// strings do not fit the column.
			return "NVARCHAR(510)";
		}

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			return modeledValue;
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			EnsureType(value,typeof(String));
			SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.NVarChar);
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value; 
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			// Delegates so that string input gets the same type check and null handling.
			ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof (String));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
			{
				return null;
			}
			return columnValue;
		}
		#endregion

	}
}
