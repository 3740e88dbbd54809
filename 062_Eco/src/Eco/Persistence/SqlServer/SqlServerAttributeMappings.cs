/*
 * Maps model attribute types to SQL Server columns. Each class gives a column type string and
 * converts between model values, command parameters and values read from columns. Most writes set
 * a DbType and send DBNull for null, and most reads check the column's runtime type, map DBNull to
 * null and convert where needed. The auto-increment and server-default mappings, along with
 * Int64AsTimeStamp, leave value creation to the database: their parameter methods throw instead of
 * writing. Some classes also override DefaultDbValue to shape the default value text for a column.
 */
using System;
using System.Data;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.SqlServer
{
	public sealed class DecimalAsDecimal28 : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, INumericAttributeMapping
	{
		public Type ValueType() { return typeof(decimal); }
		/// <summary>
		/// Precision is capped at 28 and scale is fixed at 2, so ColumnType(40) yields
		/// DECIMAL(28,2).
		/// </summary>
		public string ColumnType(int length) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "DECIMAL({0:d},2)", Math.Min(length, 28));}
		/// <summary>
		/// Only precision is capped: (30,4) yields DECIMAL(28,4).
		/// </summary>
		public string ColumnType(int precision, int scale) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "DECIMAL({0:d},{1})", Math.Min(precision, 28), scale);}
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

	/// <summary>
	/// Keeps float values in a FLOAT column, widening to double on write and narrowing back on
	/// read.
	/// </summary>
	public sealed class SingleAsFloat : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(float); }
		public string ColumnType(int length) { return "FLOAT"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(float));
			parameter.DbType = System.Data.DbType.Double;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = (double)((float)value);
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(double));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			// The column is expected as double and narrowed to float.
			return (float)((double)columnValue);
		}
	}
	/// <summary>
	/// Keeps float values in a REAL column. The value is sent as DbType.Single unchanged, and the
	/// column is expected back as float.
	/// </summary>
	public sealed class SingleAsReal : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(float); }
		public string ColumnType(int length) { return "REAL"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(float));
			parameter.DbType = System.Data.DbType.Single;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(float));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}
	}
	/// <summary>
	/// Stores long values in a BIGINT column.
	/// </summary>
	public sealed class Int64AsLongInteger : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(long); }
		public string ColumnType(int length) { return "BIGINT"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(long));
			parameter.DbType = System.Data.DbType.Int64;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			// A decimal column value is accepted before the type check and truncated to long, so
			// 12.9m reads as 12. All other values must be long or null.
			if (columnValue != null && columnValue is decimal) return (long)(decimal)columnValue;

			EnsureType(columnValue, typeof(long));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return (long)columnValue;
		}
	}

	/// <summary>
	/// Maps an Int16 to a SMALLINT IDENTITY(1,1) column, whose values the server assigns starting
	/// at 1 and rising by 1. An empty default keeps any modeled default out of the column
	/// definition.
	/// </summary>
	public sealed class Int16AsAutoInc : AbstractNumericSingleColumnAttribute, IAutoIncAttributemapping, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(Int16); }
		public override string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) { return string.Empty; }
		public string ColumnType(int length) { return "SMALLINT IDENTITY(1,1)"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			// The server assigns the value, so writing one through a parameter is rejected.
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt16AsAutoIncValueToParameter);
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt16AsAutoIncStringToParameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(Int16));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}

		/// <summary>
		/// Does nothing; the identity behaviour comes from the IDENTITY clause in ColumnType.
		/// </summary>
		public void MakeColumnAutoInc(string tableName, string columnName, Eco.Persistence.Connection.IDatabase database)
		{
		}
	}

	/// <summary>
	/// Same pattern as Int16AsAutoInc with an INTEGER identity column.
	/// </summary>
	public sealed class Int32AsAutoInc : AbstractNumericSingleColumnAttribute, IAutoIncAttributemapping, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(Int32); }
		public override string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) { return string.Empty; }
		public string ColumnType(int length) { return "INTEGER IDENTITY(1,1)"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncValueToParameter);
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncStringToParameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(Int32));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}

		public void MakeColumnAutoInc(string tableName, string columnName, Eco.Persistence.Connection.IDatabase database)
		{
		}
	}
	/// <summary>
	/// Same pattern with an 18-digit NUMERIC identity column mapped to decimal.
	/// </summary>
	public sealed class DecimalAsAutoInc : AbstractNumericSingleColumnAttribute, IAutoIncAttributemapping, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(decimal); }
		public override string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) { return string.Empty; }
		public string ColumnType(int length) { return "NUMERIC(18,0) IDENTITY(1,1)"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallDecimalAsAutoIncValueToParameter);
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallDecimalAsAutoIncStringToParameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(decimal));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}

		public void MakeColumnAutoInc(string tableName, string columnName, Eco.Persistence.Connection.IDatabase database)
		{
		}
	}
	/// <summary>
	/// Stores bool in a BIT column.
	/// </summary>
	public sealed class BooleanAsBit : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(bool); }
		public string ColumnType(int length) { return "BIT"; }
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			// An empty or missing modeled default becomes "0", that is, false. A true or false word
			// becomes "1" or "0"; any other text is passed through as written.
			bool parsed;
			if (modeledValue == null || modeledValue.Length == 0) return 0.ToString(System.Globalization.CultureInfo.InvariantCulture);
			else if (bool.TryParse(modeledValue, out parsed)) return (parsed ? 1 : 0).ToString(System.Globalization.CultureInfo.InvariantCulture);
			else return modeledValue;
		}

		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(bool));
			// The bool is sent as is with DbType.Boolean; the column is read back as bool.
			parameter.DbType = System.Data.DbType.Boolean;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToBoolean(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(bool));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return (bool)columnValue;
		}

		/// <summary>
		/// Matches the "1" that DefaultDbValue produces for a true default.
		/// </summary>
		public string TrueString
		{
			get
			{
				return "1";
			}
		}
	}

	/// <summary>
	/// Stores byte values in a TINYINT column, read back as byte.
	/// </summary>
	public sealed class ByteAsTinyInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(byte); }
		public string ColumnType(int length) { return "TINYINT"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(byte));
			parameter.DbType = System.Data.DbType.Byte;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToByte(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(byte));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}
	}

	public sealed class GuidAsUniqueIdentifier : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(System.Guid); }
		public string ColumnType(int length) { return "UNIQUEIDENTIFIER"; }
		/// <summary>
		/// An empty default stays empty, and newid() in any letter case or an already quoted value
		/// passes through unchanged. Any other text is wrapped in single quotes, so abc becomes
		/// 'abc'.
		/// </summary>
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			if (string.IsNullOrEmpty(modeledValue)) return string.Empty;
			else if (string.Compare(modeledValue, "newid()", true) == 0) return modeledValue;
			else if (modeledValue.StartsWith("'") && modeledValue.EndsWith("'")) return modeledValue;

			return "'" + modeledValue + "'";
		}
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			EnsureType(value, typeof(System.Guid));
			parameter.DbType = System.Data.DbType.Guid;
			if (value == null) parameter.Value = DBNull.Value;
			else parameter.Value = value;
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			// The Guid constructor parses the text and throws for text that is not a valid Guid.
			ValueToParameter(new System.Guid(value), parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(System.Guid));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}
	}

	/// <summary>
	/// A Guid column filled by the server through DEFAULT (newid()). Parameter writes throw, and
	/// reads return the Guid or null.
	/// </summary>
	public sealed class GuidAsUniqueIdentifierWithDefault : AbstractSingleColumnAttribute, IAutoIncAttributemapping, ISingleColumnAttributemapping
	{
		public Type ValueType() { return typeof(System.Guid); }
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) { return string.Empty; }
		public string ColumnType(int length) { return "UNIQUEIDENTIFIER DEFAULT (newid())"; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncValueToParameter);
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncStringToParameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(System.Guid));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}

		public void MakeColumnAutoInc(string tableName, string columnName, Eco.Persistence.Connection.IDatabase database)
		{
		}
	}

	/// <summary>
	/// Reads a SQL Server TIMESTAMP column, returned as bytes, as a long; writing to it throws
	/// InvalidOperationException.
	/// </summary>
	public sealed class Int64AsTimeStamp : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
	{
		public Type ValueType() { return typeof(Int64); }
		public string ColumnType(int length) { return "TIMESTAMP"; }
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) { return string.Empty; }
		public void ValueToParameter(object value, System.Data.IDataParameter parameter)
		{
			throw new InvalidOperationException(PersistenceStringRes.sCannotConvertInt64ToTimestamp);
		}

		public void StringToParameter(string value, System.Data.IDataParameter parameter)
		{
			throw new InvalidOperationException(PersistenceStringRes.sCannotConvertStringToTimestamp);
		}

		/// <summary>
		/// Reads the first eight bytes big-endian. Bytes 00 00 00 00 00 00 01 02 give 1 × 256 + 2 =
		/// 258.
		/// </summary>
		private long convertToLong(byte[] arr)
		{
			long ret = 0;
			for (int i = 0; i < 8; i++)
			{
				ret *= 256;
				ret += arr[i];
			}
			return ret;
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(byte[]));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return convertToLong((byte[])columnValue);
		}

		public override bool IsEqual(object value, object columnValue)
		{
			// Equality holds only when value is itself a boxed long equal to the decoded bytes,
			// since a long's Equals rejects other numeric types. A column value that is not a byte
			// array compares as unequal.
			if (columnValue is byte[])
				return (value.Equals(convertToLong((byte[])columnValue)));
			return false;
		}
	}

	/// <summary>
	/// Stores strings in an XML column and sends them as DbType.String. Text is passed on without
	/// parsing, and reads return the string or null.
	/// </summary>
	public sealed class StringAsXml : AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		public Type ValueType() { return typeof(string); }
		public string ColumnType(int length) { return "XML"; }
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
			ValueToParameter(value, parameter);
		}

		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(string));
			if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
			return columnValue;
		}
	}

}
