using System;
using System.Data.SqlTypes;
using System.Data;
using Eco.Persistence.Default;
using Eco.Persistence.Configuration;
using Eco.Globalization;

namespace Eco.Persistence.SqlServer
{
	/// <summary>
	/// Attribute that marks a DateTime column as being a DateTime (that can have a time) in a MS Sql database.
	/// </summary>
	public sealed class DateTimeAsDateTime : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		/// <summary>
		/// Returns the Type of the value held by the column.
		/// </summary>
		/// <returns>The Type.</returns>
		public Type ValueType()
		{
			return typeof(DateTime);
		}

		/// <summary>
		/// Gets the type of the column.
		/// </summary>
		/// <param name="length">The length of the column.</param>
		/// <returns>A string representing the type.</returns>
		public string ColumnType(int length)
		{
			return "DATETIME";
		}

		/// <summary>
		/// Gets the string representation of the default value of the attribute.
		/// </summary>
		/// <param name="sqlDatabaseConfig">Indicates DateTime format</param>
		/// <param name="modeledValue">The expected default value.</param>
		/// <returns>A string representing the value.</returns>
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			if (sqlDatabaseConfig == null)
				throw new ArgumentNullException("sqlDatabaseConfig");

			// The configured default date is used only when no modeled value is given and a
			// DateTimeFormat is set. Otherwise the modeled value, possibly empty, is returned as
			// it is.
			if ((modeledValue == null || modeledValue.Length == 0) && sqlDatabaseConfig.DateTimeFormat.Length > 0)
				return sqlDatabaseConfig.DefaultDateTime.ToString(sqlDatabaseConfig.DateTimeFormat); // We don't want to produce 2001-09-07 as this would be imposseble with separatrors depending on Locale
			else
				return modeledValue;
		}

		/// <summary>
		/// Assigns an IDataParameter based on a value.
		/// </summary>
		/// <param name="value">The value to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");

			EnsureType(value, typeof(DateTime));
			parameter.DbType = DbType.DateTime;
			if (value == null)
				parameter.Value = System.DBNull.Value;
			else
			{
				parameter.Value = ConvertToValidDate(value);

			}
		}

		/// <summary>
		/// Clamps to the range SqlDateTime accepts. For example, DateTime.MinValue becomes the
		/// SqlDateTime minimum, which avoids an out-of-range error on the DATETIME column.
		/// </summary>
		private object ConvertToValidDate(object value)
		{
			if (value == null)
				return null;
			else if ((DateTime)value < (DateTime)SqlDateTime.MinValue) // value < SqlDateTime.MinValue
				return (DateTime)SqlDateTime.MinValue;
			else if ((DateTime)value > (DateTime)SqlDateTime.MaxValue) // value > SqlDateTime.MaxValue
				return (DateTime)SqlDateTime.MaxValue;
			else
				return value;
		}


		/// <summary>
		/// Assigns an IDataParameter based on a string.
		/// </summary>
		/// <param name="value">The string to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void StringToParameter(string value, IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToDateTime(value), parameter);
		}

		/// <summary>
		/// Converts a columnvalue to the value correspondig to the attribute.
		/// </summary>
		/// <param name="columnValue">The value of the column.</param>
		/// <returns>The converted object.</returns>
		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(DateTime));
			if (Convert.IsDBNull(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}

		/// <include file='Eco.Persistence.Doc.xml' path='Eco_Persistence/Specialist_Single_Column_Attribute/Is_Equal[@xpath="IsEqual"]/Summary/node()' />
		public override bool IsEqual(object value, object columnValue)
		{
			// Both sides are clamped before comparing, so an out-of-range value matches the
			// clamped value that was actually stored.
			return MappingUtils.DateTimeIsEqual(ConvertToValidDate(value), ConvertToValidDate(ColumnToValue(columnValue)));
		}
	}


	/// <summary>
	/// Attribute that marks a DateTime column as being a DateTime (that can have a time) in a MS Sql database. 
	/// The grain is set to not be more detailed than seconds (lost information about milliseconds).
	/// </summary>
	public sealed class DateTimeAsDateTimeWithoutMilliseconds : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
	{
		/// <summary>
		/// Returns the Type of the value held by the column.
		/// </summary>
		/// <returns>The Type.</returns>
		public Type ValueType()
		{
			return typeof(DateTime);
		}

		/// <summary>
		/// Gets the type of the column.
		/// </summary>
		/// <param name="length">The length of the column.</param>
		/// <returns>A string representing the type.</returns>
		public string ColumnType(int length)
		{
			return "DATETIME";
		}

		/// <summary>
		/// Gets the string representation of the default value of the attribute.
		/// </summary>
		/// <param name="sqlDatabaseConfig">Indicates DateTime format</param>
		/// <param name="modeledValue">The expected default value.</param>
		/// <returns>A string representing the value.</returns>
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			if (sqlDatabaseConfig == null)
				throw new ArgumentNullException("sqlDatabaseConfig");

			if ((modeledValue == null || modeledValue.Length == 0) && sqlDatabaseConfig.DateTimeFormat.Length > 0)
				return sqlDatabaseConfig.DefaultDateTime.ToString(sqlDatabaseConfig.DateTimeFormat); // We don't want to produce 2001-09-07 as this would be imposseble with separatrors depending on Locale
			else
				return modeledValue;
		}

		/// <summary>
		/// Assigns an IDataParameter based on a value. 
		/// </summary>
		/// <param name="value">The value to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");

			EnsureType(value, typeof(DateTime));
			parameter.DbType = DbType.DateTime;
			// Values below the minimum are clamped. There is no upper clamp here, unlike
			// DateTimeAsDateTime.
			if (value == null)
				parameter.Value = System.DBNull.Value;
			else if ((DateTime)value < (DateTime)SqlDateTime.MinValue) // value < SqlDateTime.MinValue
				parameter.Value = (DateTime)SqlDateTime.MinValue;
			else
			{
				DateTime v = (DateTime)value;
				// Rebuilding from the parts drops milliseconds and sub-second ticks. The Kind also
				// becomes Unspecified.
				parameter.Value = new DateTime(v.Year, v.Month, v.Day, v.Hour, v.Minute, v.Second);
			}
		}

		/// <summary>
		/// Assigns an IDataParameter based on a string.
		/// </summary>
		/// <param name="value">The string to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void StringToParameter(string value, IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToDateTime(value), parameter);
		}

		/// <summary>
		/// Converts a columnvalue to the value correspondig to the attribute.
		/// </summary>
		/// <param name="columnValue">The value of the column.</param>
		/// <returns>The converted object.</returns>
		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(DateTime));
			if (Convert.IsDBNull(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}

		/// <include file='Eco.Persistence.Doc.xml' path='Eco_Persistence/Specialist_Single_Column_Attribute/Is_Equal[@xpath="IsEqual"]/Summary/node()' />
		public override bool IsEqual(object value, object columnValue)
		{
			return MappingUtils.DateTimeIsEqual(value, ColumnToValue(columnValue));
		}

	}

	/// <summary>
	/// Attribute that marks a TimeSpan column as being a DateTime (that can have a time) in a MS Sql database.
	/// </summary>
	public sealed class TimeSpanAsDateTime : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
	{
		/// <summary>
		/// Returns the Type of the value held by the column.
		/// </summary>
		/// <returns>The Type.</returns>
		public Type ValueType()
		{
			return typeof(TimeSpan);
		}

		/// <summary>
		/// Gets the type of the column.
		/// </summary>
		/// <param name="length">The length of the column.</param>
		/// <returns>A string representing the type.</returns>
		public string ColumnType(int length)
		{
			return "DATETIME";
		}

		/// <summary>
		/// Gets the string representation of the default value of the attribute.
		/// </summary>
		/// <param name="sqlDatabaseConfig">Indicates DateTime format</param>
		/// <param name="modeledValue">The expected default value.</param>
		/// <returns>A string representing the value.</returns>
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			return modeledValue;
		}

		/// <summary>
		/// Assigns an IDataParameter based on a value.
		/// </summary>
		/// <param name="value">The value to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");

			EnsureType(value, typeof(TimeSpan));
			parameter.DbType =DbType.DateTime;
			if (value == null)
				parameter.Value = System.DBNull.Value;
			else
			{
				TimeSpan ts = (TimeSpan)value;
				// The TimeSpan is stored as an offset from ZeroDateTime. Example: 1h30m is stored
				// as 1900-01-01 01:30.
				parameter.Value = ZeroDateTime + ts;
			}
		}

		/// <summary>
		/// Assigns an IDataParameter based on a string.
		/// </summary>
		/// <param name="value">The string to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void StringToParameter(string value, IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToTimespan(value), parameter);
		}

		/// <summary>
		/// Converts a columnvalue to the value correspondig to the attribute.
		/// </summary>
		/// <param name="columnValue">The value of the column.</param>
		/// <returns>The converted object.</returns>
		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(DateTime));
			if (Convert.IsDBNull(columnValue) || columnValue == null)
				return null;
			else
			{
				DateTime n = (DateTime)columnValue;
				// Subtracting ZeroDateTime reverses the storage offset. A date before 1900-01-01
				// gives a negative TimeSpan.
				return n - ZeroDateTime;
			}
		}

		/// <summary>
		/// ZeroDateTime is the base date for every TimeSpan value. Changing it would misread rows
		/// already stored.
		/// </summary>
		private DateTime ZeroDateTime = new DateTime(1900,1,1,0,0,0);

		/// <include file='Eco.Persistence.Doc.xml' path='Eco_Persistence/Specialist_Single_Column_Attribute/Is_Equal[@xpath="IsEqual"]/Summary/node()' />
		public override bool IsEqual(object value, object columnValue)
		{
			return MappingUtils.TimeSpanIsEqual(value, ColumnToValue(columnValue));
		}
	}
}
