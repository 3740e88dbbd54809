/*
 * Maps .NET values to three database column types for the ODBC engine: byte arrays to IMAGE, and
 * strings to TEXT or NTEXT. Each mapper reports its CLR type and its DDL column type, and passes
 * modeled defaults through unchanged. Each one writes null as DBNull and reads DBNull or null back
 * as null. TEXT columns also get a sortable form for ORDER BY.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;
using Microsoft.Data.SqlClient;

namespace Eco.Persistence.ODBC
{
	public sealed class ByteArrayAsImage : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{

		public Type ValueType()
		{
			return typeof(Byte[]);
		}

		public string ColumnType(int length)
		{
			return "IMAGE";
		}

		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			return modeledValue;
		}

		/// <summary>
		/// The parameter is typed Binary before its value is set, and null becomes DBNull.Value so
		/// the column is written as SQL NULL.
		/// </summary>
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			parameter.DbType = DbType.Binary;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		/// <summary>
		/// A string cannot be turned into binary image data, so string input is rejected with an
		/// InvalidOperationException.
		/// </summary>
		public void StringToParameter(string value, IDataParameter parameter)
		{
			throw new InvalidOperationException(PersistenceStringRes.sCannotConvertImageToString);
		}

		public override object ColumnToValue(object columnValue)
		{
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			return columnValue;
		}

        /// <summary>
        /// DBNull is first normalized to null, then the arrays are compared by content through
        /// MappingUtils, so two distinct arrays holding the same bytes count as equal.
        /// </summary>
        public override bool IsEqual(object value, object columnValue)
        {
            return MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
        }

	}


	public sealed class StringAsText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping, ICustomOrderByMapping
    {

		public Type ValueType()
		{
			return typeof(String);
		}

		public string ColumnType(int length)
		{
			return "TEXT";
		}

		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			return modeledValue;
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			EnsureType(value, typeof(String));
			// An OdbcParameter gets OdbcType.Text; any other parameter is cast to SqlParameter and
			// given SqlDbType.Text.
			if (parameter is OdbcParameter odbcParameter)
				odbcParameter.OdbcType = OdbcType.Text;
			else
				((SqlParameter) parameter).SqlDbType = SqlDbType.Text;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(String));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			return columnValue;
		}

	    /// <summary>
	    /// TEXT columns cannot be compared directly in ORDER BY, so the column is cast to
	    /// NVARCHAR(4000). For example, "Name" becomes "CAST(Name as NVARCHAR(4000))", and only the
	    /// first 4000 characters then affect the order.
	    /// </summary>
	    public string GetOrderableColumn(string column)
	    {
	        return string.Format("CAST({0} as NVARCHAR(4000))", column);
	    }
	}


	public sealed class StringAsNText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {

		public Type ValueType()
		{
			return typeof(String);
		}

		public string ColumnType(int length)
		{
			return "NTEXT";
		}

		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			return modeledValue;
		}

		/// <summary>
		/// Unlike StringAsText, this sets no parameter type, so the provider infers it from the
		/// string value.
		/// </summary>
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			EnsureType(value, typeof(String));
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(String));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			return columnValue;
		}
	}

}
