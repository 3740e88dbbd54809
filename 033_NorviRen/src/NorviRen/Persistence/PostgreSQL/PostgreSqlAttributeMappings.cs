/*
 * Attribute mappers that translate between .NET values and PostgreSQL columns, registered by key
 * in PersistenceMapperPostgreSQL. Each one gives the .NET value type, the SQL type text for a
 * column of a given length, how a value or its string form goes into a command parameter, and how
 * a column value read back becomes a value again. Writing turns null into DBNull.Value and reading
 * turns DBNull or null back into null, with the base class's EnsureType checking the type. Several
 * classes only override ColumnType, or that and the date parameter step, and inherit the rest.
 */
using System;
using System.Data;
using System.Globalization;
using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace NorviRen.Persistence.PostgreSQL
{
	/// <summary>
	/// Stores byte arrays in a BYTEA column, and the length is ignored.
	/// </summary>
	public sealed class ByteArrayAsBlob : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType()
		{
			return typeof (byte[]);
		}

		public string ColumnType(int length)
		{
			return "BYTEA";
		}

		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			return modeledValue;
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			this.EnsureType(value, typeof (byte[]));
			// DbType is set to Binary before the value, even for null, so the parameter's type is
			// fixed when it carries DBNull.
			parameter.DbType = DbType.Binary;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			// Always throws, because there is no text form from which a byte array is built.
			throw new InvalidOperationException(PersistenceStringRes.sCannotConvertStringToByteArray);
		}

		public override object ColumnToValue(object columnValue)
		{
			this.EnsureType(columnValue, typeof (byte[]));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}

		public override bool IsEqual(object value, object columnValue)
		{
			// The column value is converted first so DBNull compares like null, and the comparison
			// itself is left to MappingUtils.ByteArraysAreEqual.
			return MappingUtils.ByteArraysAreEqual(value, this.ColumnToValue(columnValue));
		}
	}

	/// <summary>
	/// Maps an int to a plain INTEGER column, and MakeColumnAutoInc raises NotSupportedException,
	/// so this mapper does not alter a column itself.
	/// </summary>
	public sealed class Int32AsAutoInc : AbstractSingleColumnAttribute, IAutoIncAttributemapping, ISingleColumnAttributemapping
	{
		public Type ValueType()
		{
			return typeof (int);
		}

		public string ColumnType(int length)
		{
			return "INTEGER";
		}

		public override object ColumnToValue(object columnValue)
		{
			this.EnsureType(columnValue, typeof (int));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}

		public void MakeColumnAutoInc(string tableName, string columnName, IDatabase database)
		{
			throw new NotSupportedException();
		}

		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			// Ignores the modeled value.
			return "";
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
		}
	}

	/// <summary>
	/// Unbounded TEXT column, so the length passed to ColumnType is ignored.
	/// </summary>
	public sealed class StringAsText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType()
		{
			return typeof (string);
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
			this.EnsureType(value, typeof (string));
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			// The string form goes through the same path as a value.
			this.ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			this.EnsureType(columnValue, typeof (string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
	}

	public sealed class StringAsChar : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType()
		{
			return typeof (string);
		}

		/// <summary>
		/// Fixed-width column: a length of 10 yields "CHARACTER (10)".
		/// </summary>
		public string ColumnType(int length)
		{
			return "CHARACTER (" + length.ToString() + ")";
		}

		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			return modeledValue;
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			this.EnsureType(value, typeof (string));
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			this.ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			this.EnsureType(columnValue, typeof (string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
	}

	/// <summary>
	/// Only the column type changes, to BOOLEAN; value conversion is inherited from
	/// BooleanAsInteger.
	/// </summary>
	public class BooleanAsBoolean : BooleanAsInteger
	{
		public override string ColumnType(int length)
		{
			return "BOOLEAN";
		}
	}

	public sealed class StringAsVarChar : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType()
		{
			return typeof (string);
		}

		public string ColumnType(int length)
		{
			// A length of 50 yields "CHARACTER VARYING(50)".
			return "CHARACTER VARYING(" + length.ToString() + ")";
		}

		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			return modeledValue;
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			this.EnsureType(value, typeof (string));
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			this.ValueToParameter(value, parameter);
		}

		/// <summary>
		/// Any non-string other than DBNull read from the column, such as a number, is turned into
		/// its text before the type check, so it is read back as a string.
		/// </summary>
		public override object ColumnToValue(object columnValue)
		{
			// Convert.ToString uses the current culture, so a decimal 1.5 can come back as "1,5"
			// under a culture with a comma separator.
			if (columnValue != null && !(columnValue is string) && !(columnValue is DBNull))
				columnValue = Convert.ToString(columnValue);
			this.EnsureType(columnValue, typeof (string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
	}

	public sealed class StringAsUnicodeVarChar : AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType()
		{
			return typeof (string);
		}

		public string ColumnType(int length)
		{
			// A positive length gives, for example, "VARCHAR(80) CHARACTER SET utf8"; zero or a
			// negative length leaves the size off.
			if (length > 0)
				return string.Format(CultureInfo.InvariantCulture, "VARCHAR({0:d}) CHARACTER SET utf8", length);
			else
				return "VARCHAR CHARACTER SET utf8";
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			// The parameter is checked before use so a missing one fails with
			// ArgumentNullException.
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			this.EnsureType(value, typeof (string));
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			this.ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			this.EnsureType(columnValue, typeof (string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
	}

	public class DateTimeAsDateTime : DateTimeAsTimeStamp
	{
		/// <summary>
		/// Timestamp column without a time zone, paired with the Utc relabelling done in
		/// ValueToParameter.
		/// </summary>
		public override string ColumnType(int length)
		{
			return "TIMESTAMP WITHOUT TIME ZONE";
		}

		public override void ValueToParameter(object value, IDataParameter parameter)
		{
			if (value is DateTime)
			{
				// SpecifyKind only relabels the Kind as Utc without shifting the clock, so 10:00
				// local is sent as 10:00 marked Utc. Values that are not DateTime, such as null,
				// reach the base unchanged.
				value = DateTime.SpecifyKind((DateTime) value, DateTimeKind.Utc);
			}

			base.ValueToParameter(value, parameter);
		}
	}

	public class DecimalAsDecimalPostgre : DecimalAsDecimal
	{
		public override string ColumnType(int length)
		{
			// Precision is capped at 38: length 12 gives DECIMAL(12), length 50 gives DECIMAL(38).
			// With no scale given, PostgreSQL uses scale 0 for such a column.
			return string.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d})", Math.Min(length, 38));
		}
	}

	public class DecimalAsNumericPostgre : DecimalAsDecimal
	{
		public override string ColumnType(int length)
		{
			// Same cap as the DECIMAL mapper: length 50 gives NUMERIC(38), and no scale is
			// written.
			return string.Format(CultureInfo.InvariantCulture, "NUMERIC({0:d})", Math.Min(length, 38));
		}
	}

	/// <summary>
	/// Date-only column; parameters get the same Utc relabelling as DateTimeAsDateTime before the
	/// base writes them.
	/// </summary>
	public class DateAsDate : DateTimeAsTimeStamp
	{
		public override string ColumnType(int length)
		{
			return "DATE";
		}

		public override void ValueToParameter(object value, IDataParameter parameter)
		{
			if (value is DateTime)
			{
				value = DateTime.SpecifyKind((DateTime) value, DateTimeKind.Utc);
			}

			base.ValueToParameter(value, parameter);
		}
	}

	public sealed class StringAsUnicodeText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType()
		{
			return typeof (string);
		}

		public string ColumnType(int length)
		{
			// Fixed column type text, and the length is ignored.
			return "LONGTEXT CHARACTER SET utf8";
		}

		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			return modeledValue;
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			this.EnsureType(value, typeof (string));
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			this.ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			this.EnsureType(columnValue, typeof (string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
	}

	/// <summary>
	/// Maps a long to BIGINT and marks parameters as DbType.Int64.
	/// </summary>
	public sealed class Int64AsBigInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType()
		{
			return typeof (long);
		}

		public string ColumnType(int length)
		{
			return "BIGINT";
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			this.EnsureType(value, typeof (long));
			// DbType is set before the value, so a null value still leaves the parameter typed as
			// Int64.
			parameter.DbType = DbType.Int64;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			// The text becomes a long through MappingUtils and then goes through ValueToParameter,
			// so the type check and DbType apply as they do for a value.
			this.ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			this.EnsureType(columnValue, typeof (long));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
	}

	/// <summary>
	/// Maps a short to a smallint column, with parameters marked DbType.Int16.
	/// </summary>
	public sealed class SmallIntAsInt16 : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType()
		{
			return typeof (short);
		}

		public string ColumnType(int length)
		{
			return "smallint";
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");
			this.EnsureType(value, typeof (long));
			parameter.DbType = DbType.Int16;
			if (value == null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

		public void StringToParameter(string value, IDataParameter parameter)
		{
			// The text becomes a short through MappingUtils before it is written as a value.
			this.ValueToParameter(MappingUtils.ConvertStringToInt16(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			// A provider value of another numeric type is narrowed with Convert.ToInt16: an int 7
			// becomes a short 7, while 40000 is out of range and throws OverflowException.
			if (columnValue != null && !(columnValue is short) && !(columnValue is DBNull))
				columnValue = Convert.ToInt16(columnValue);
			this.EnsureType(columnValue, typeof (short));
			if (DBNull.Value.Equals(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
	}
}
