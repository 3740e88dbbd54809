/*
 * Maps a DateTime attribute to a MySQL DATETIME column. Values pass through unchanged with DbType
 * DateTime and DBNull standing for null, and StringToParameter converts text to DateTime first.
 * IsEqual runs the column value through ColumnToValue before comparing with
 * MappingUtils.DateTimeIsEqual, so DBNull compares as null. DefaultDbValue takes its fallback from
 * the database configuration.
 */
using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.MySql
{
	/// <summary>
	/// Summary description for DateTimeAsDateTime.
	/// </summary>
	public sealed class DateTimeAsDateTime : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
	    public Type ValueType()
		{
			return typeof(DateTime);
		}

		public string ColumnType(int length)
		{
			return "DATETIME";
		}

        public override bool IsEqual(object value, object columnValue) {
            return MappingUtils.DateTimeIsEqual(value, ColumnToValue(columnValue));
        }

        public string DefaultDbValue(string modeledValue, Configuration.SqlDatabaseConfig sqlDatabaseConfig)
        {
            if (sqlDatabaseConfig == null)
                throw new ArgumentNullException("sqlDatabaseConfig");
            // An empty or absent modeled value is replaced by the configured DefaultDateTime,
            // formatted with DateTimeFormat, but only when a format is set. With an empty format
            // the empty value is returned as it is.
            if ((modeledValue == null || modeledValue.Length == 0) && sqlDatabaseConfig.DateTimeFormat.Length > 0)
                return sqlDatabaseConfig.DefaultDateTime.ToString(sqlDatabaseConfig.DateTimeFormat);
            else
                return modeledValue;
        }

        public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter==null)
				throw new ArgumentNullException("parameter");

            EnsureType(value, typeof(DateTime));
            parameter.DbType = DbType.DateTime;
			if (value==null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToDateTime(value), parameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (DateTime));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }
	}
}
