/*
 * Maps model attribute types to Oracle columns. Each sealed class pairs a .NET type with a column
 * type string for schema generation. ValueToParameter writes a model value into an IDataParameter
 * with a matching DbType, and ColumnToValue turns a value read from a column back into the model
 * type. StringToParameter parses text through MappingUtils and then calls ValueToParameter, so
 * typed and text writes share the same type check and null handling. On reads, DBNull or null
 * becomes null, and the value is converted wherever the column comes back as a different type,
 * such as decimal to double or bool, or DATE to TimeSpan.
 */
using System;
using System.Data;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.Oracle
{
	/// <summary>
	/// Stores strings in a VARCHAR2 column sized by the modeled length; values pass through
	/// unchanged except for null handling.
	/// </summary>
	public sealed class StringAsVarChar2 : AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping
	{
		public Type ValueType() { return typeof(string); }
		/// <summary>
		/// The length is formatted with the invariant culture, so ColumnType(100) yields
		/// VARCHAR2(100) under any locale.
		/// </summary>
		public string ColumnType(int length) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "VARCHAR2({0:d})", length);}
		/// <summary>
		/// A null parameter fails at once, and the value's type is checked before the DbType is
		/// set. A null value is stored as DBNull.Value, which is how ADO.NET sends SQL NULL.
		/// </summary>
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(string));
			parameter.DbType = System.Data.DbType.String;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			// Text needs no parsing for a string column, so it goes straight through the same
			// checks as a typed value.
			ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(string));
			// A database NULL arrives as DBNull.Value and becomes null for the model.
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}
	}

	/// <summary>
	/// NUMBER(10,0) is wide enough for every Int32 value, since Int32 has at most ten digits.
	/// </summary>
	public sealed class Int32AsNumber : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(Int32); }
		public string ColumnType(int length) { return "NUMBER(10,0)"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(Int32));
			parameter.DbType = System.Data.DbType.Int32;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToInt32(value), parameter);
		}

		/// <summary>
		/// Accepts a column value of Int16, Int32, double or decimal. Fractions are rounded with
		/// Math.Round's default round-half-to-even rule, so 2.5 becomes 2 and 3.5 becomes 4. Any
		/// other type raises ArgumentException naming the value.
		/// </summary>
		private static Int32 obj2Int32(object value)
		{
			if (value is Int16) return (Int16)value;
			if (value is Int32) return (Int32)value;
			if (value is double) return (Int32)Math.Round((double)value);
			if (value is decimal) return (Int32)Math.Round((decimal)value);

			throw new ArgumentException(PersistenceStringRes.sInt32AsNumber_CannotConvert(value.ToString()));
		}

		public override object ColumnToValue(object columnValue)
		{
			// The null check runs first because DBNull matches none of the types obj2Int32 accepts
			// and would make it throw.
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return obj2Int32(columnValue);
		}
	}

	/// <summary>
	/// NUMBER(5,0) covers Int16's five-digit range; reads and writes follow Int32AsNumber.
	/// </summary>
	public sealed class Int16AsNumber : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
	{
		public Type ValueType() { return typeof(Int16); }
		public string ColumnType(int length) { return "NUMBER(5,0)"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(Int16));
			parameter.DbType = System.Data.DbType.Int16;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToInt16(value), parameter);
		}

		/// <summary>
		/// Same type cases and round-half-to-even rule as obj2Int32, so 4.5 becomes 4, with the
		/// result narrowed to Int16.
		/// </summary>
		private static Int16 obj2Int16(object value)
		{
			if (value is Int16) return (Int16)value;
			if (value is Int32) return (Int16)(int)value;
			if (value is double) return (Int16)Math.Round((double)value);
			if (value is decimal) return (Int16)Math.Round((decimal)value);

			throw new ArgumentException(PersistenceStringRes.sInt16AsNumber_CannotConvert(value.ToString()));
		}

		public override object ColumnToValue(object columnValue)
		{
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return obj2Int16(columnValue);
		}
	}

	public sealed class DoubleAsNumber : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(double); }
		/// <summary>
		/// NUMBER without precision or scale, so the column width ignores the length argument.
		/// </summary>
		public string ColumnType(int length) { return "NUMBER"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(double));
			parameter.DbType = System.Data.DbType.Double;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToDouble(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			// The column is expected back as decimal and is converted to double, so 1.5m reads as
			// 1.5. Digits beyond what a double holds are rounded away in that conversion.
			EnsureType(columnValue, typeof(decimal));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return (double)(decimal)columnValue;
		}
	}

	public sealed class DateTimeAsDate : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(DateTime); }
		public string ColumnType(int length) { return "DATE"; }
		/// <summary>
		/// If no default is modeled and the configuration has a date format, the configured default
		/// date is formatted with that format. Otherwise the modeled text, even if empty, is
		/// returned unchanged.
		/// </summary>
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			if (sqlDatabaseConfig == null) throw new ArgumentNullException("sqlDatabaseConfig");
			if ((modeledValue == null || modeledValue.Length == 0) && sqlDatabaseConfig.DateTimeFormat.Length > 0)
				return sqlDatabaseConfig.DefaultDateTime.ToString(sqlDatabaseConfig.DateTimeFormat);
			else
				return modeledValue;
		}

		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(DateTime));
			parameter.DbType = System.Data.DbType.DateTime;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToDateTime(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(DateTime));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}


		public override bool IsEqual(object value, object columnValue)
		{
			// The column value is converted first, so MappingUtils.DateTimeIsEqual compares
			// DateTime with DateTime, or null.
			return MappingUtils.DateTimeIsEqual(value, ColumnToValue(columnValue));
		}


	}

	/// <summary>
	/// Same behaviour as DateTimeAsDate but declares a TIMESTAMP column.
	/// </summary>
	public sealed class DateTimeAsTimeStamp : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(DateTime); }
		public string ColumnType(int length) { return "TIMESTAMP"; }
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			if (sqlDatabaseConfig == null) throw new ArgumentNullException("sqlDatabaseConfig");
			if ((modeledValue == null || modeledValue.Length == 0) && sqlDatabaseConfig.DateTimeFormat.Length > 0)
				return sqlDatabaseConfig.DefaultDateTime.ToString(sqlDatabaseConfig.DateTimeFormat);
			else
				return modeledValue;
		}

		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(DateTime));
			parameter.DbType = System.Data.DbType.DateTime;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToDateTime(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(DateTime));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}


		public override bool IsEqual(object value, object columnValue)
		{
			return MappingUtils.DateTimeIsEqual(value, ColumnToValue(columnValue));
		}
	}

	/// <summary>
	/// Stores a time span as a DATE: the span is added to a fixed base date on write and subtracted
	/// from it on read.
	/// </summary>
	public sealed class TimeSpanAsDate : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
	{
		/// <summary>
		/// Both directions must use this same base or stored spans shift. For example, a span of 1
		/// h 30 min is written as the base date at 01:30 and read back as 1 h 30 min.
		/// </summary>
		DateTime ZeroDateTime = new DateTime(1900, 1, 1, 0, 0, 0);
		public Type ValueType() { return typeof(TimeSpan); }
		public string ColumnType(int length) { return "DATE"; }
		/// <summary>
		/// Returns the modeled default unchanged, with no date-format fallback.
		/// </summary>
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) { return modeledValue; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(TimeSpan));
			parameter.DbType = System.Data.DbType.DateTime;
			if (value == null) parameter.Value = DBNull.Value;
			else
			{
				TimeSpan ts = (TimeSpan)value;
				parameter.Value = ZeroDateTime + ts;
			}
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToTimespan(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(DateTime));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			else
			{
				DateTime dt = (DateTime)columnValue;
				// Subtracting the base date recovers the span that was added in ValueToParameter.
				return dt - ZeroDateTime;
			}
		}

		public override bool IsEqual(object value, object columnValue)
		{
			return MappingUtils.TimeSpanIsEqual(value, ColumnToValue(columnValue));
		}
	}

	/// <summary>
	/// Stores a time span as its tick count in an 18-digit integer column. One second is 10,000,000
	/// ticks.
	/// </summary>
	public sealed class TimeSpanAsLongInteger : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
	{
		public Type ValueType() { return typeof(TimeSpan); }
		public string ColumnType(int length) { return "NUMERIC(18,0)"; }
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) { return modeledValue; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(TimeSpan));
			parameter.DbType = System.Data.DbType.Double;
			if (value == null) parameter.Value = DBNull.Value;
			else
			{
				// Only the tick count is sent, so 2 seconds is written as 20,000,000.
				long ts = ((TimeSpan)value).Ticks;
				parameter.Value = ts;
			}
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToTimespan(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(decimal));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			else
			{
				// The column comes back as decimal; casting to long drops any fraction before the
				// ticks are rebuilt into a TimeSpan.
				long ticks = (long)(decimal)columnValue;
				TimeSpan ts = new TimeSpan(ticks);
				return ts;
			}
		}

		public override bool IsEqual(object value, object columnValue)
		{
			return MappingUtils.TimeSpanIsEqual(value, ColumnToValue(columnValue));
		}
	}

	/// <summary>
	/// Stores bool as an INTEGER: 1 for true, 0 for false.
	/// </summary>
	public sealed class BooleanAsInteger : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, INonBooleanBooleanMapping
	{
		public Type ValueType() { return typeof(bool); }
		public string ColumnType(int length) { return "INTEGER"; }
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			// A missing modeled default becomes "0", that is, false.
			if (modeledValue == null || modeledValue.Length == 0) return "0";
			else return modeledValue;
		}

		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(bool));
			parameter.DbType = System.Data.DbType.Int32;
			if (value == null) parameter.Value = DBNull.Value;
			else if ((bool)value) parameter.Value = 1;
			else parameter.Value = 0;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToBoolean(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(decimal));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			else if ((decimal)columnValue == decimal.Zero) return false;
			else return true;
		}

		/// <summary>
		/// Matches the 1 that ValueToParameter writes for true.
		/// </summary>
		public string TrueString
		{
			get
			{
				return "1";
			}
		}
	}

	public sealed class DecimalAsDecimal : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping, INumericAttributeMapping
	{
		public Type ValueType() { return typeof(decimal); }
		/// <summary>
		/// Precision is capped at 38 and scale is fixed at 2, so ColumnType(50) yields
		/// DECIMAL(38,2).
		/// </summary>
		public string ColumnType(int length) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "DECIMAL({0:d},2)", Math.Min(length, 38));}
		/// <summary>
		/// Only the precision is capped; the scale is passed through as given, so (40,5) yields
		/// DECIMAL(38,5).
		/// </summary>
		public string ColumnType(int precision, int scale) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "DECIMAL({0:d},{1})", Math.Min(precision, 38), scale);}
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(decimal));
			parameter.DbType = System.Data.DbType.Decimal;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToDecimal(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(decimal));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}
	}
}
