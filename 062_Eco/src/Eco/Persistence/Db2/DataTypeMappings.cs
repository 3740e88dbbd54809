/*
 * Defines four column mappers that each carry one .NET numeric value to one database column. Each
 * mapper reports its .NET type, produces the column type used in DDL, writes values into a command
 * parameter and converts values read back from a column. Writing turns null into DBNull.Value, and
 * reading turns DBNull or null back into null, so a null attribute is stored as SQL NULL and read
 * back as null. StringToParameter on each class converts the text through MappingUtils and then
 * calls ValueToParameter, so both write paths set the same DbType and handle null the same way.
 */
using System;
using System.Data;
using System.Globalization;
using Eco.Persistence.Default;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;

namespace Eco.Persistence.Db2
{
    public sealed class DecimalAsDecimal : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping, INumericAttributeMapping
    {
        public Type ValueType()
        {
            return typeof(decimal);
        }

        public string ColumnType(int length)
        {
            // The length becomes the precision, capped at 31, and the scale is always 2: length 10
            // gives DECIMAL(10,2), and length 40 gives DECIMAL(31,2).
            return string.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},2)", Math.Min(length, 31));
        }

        public string ColumnType(int precision, int scale)
        {
            // Only the precision is capped and the scale passes through unchanged, so (40, 4)
            // gives DECIMAL(31,4).
            return string.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},{1})", Math.Min(precision, 31), scale);
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            // The type check runs before the null test, so it also receives null values.
            EnsureType(value, typeof(decimal));
            parameter.DbType = DbType.Decimal;

            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // The text is converted first, so parameter setup and null handling stay in
            // ValueToParameter.
            ValueToParameter(MappingUtils.ConvertStringToDecimal(value), parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            EnsureType(columnValue, typeof(decimal));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (decimal)columnValue;
        }
    }

    public sealed class Int64AsLongInteger : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public Type ValueType()
        {
            return typeof(Int64);
        }

        public string ColumnType(int length)
        {
            // The length argument is ignored, and every column of this mapping is declared
            // NUMERIC(18,0).
            return "NUMERIC(18,0)";
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            EnsureType(value, typeof(Int64));
            parameter.DbType = DbType.Int64;

            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            // A NUMERIC column comes back as a boxed decimal, so it is checked as decimal and
            // unboxed to decimal before the narrowing cast to long. Unboxing it straight to long
            // would throw.
            EnsureType(columnValue, typeof(decimal));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (long)(decimal)columnValue;
        }
    }

    public sealed class Int64AsBigInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public Type ValueType()
        {
            return typeof(long);
        }

        public string ColumnType(int length)
        {
            // The length argument is ignored.
            return "BIGINT";
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            EnsureType(value, typeof(Int64));
            parameter.DbType = DbType.Int64;

            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            // A BIGINT column comes back as Int64, so the value is unboxed directly to long.
            EnsureType(columnValue, typeof(Int64));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (long)columnValue;
        }

    }

    public sealed class SingleAsFloat : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public Type ValueType()
        {
            return typeof(Single);
        }

        public string ColumnType(int length)
        {
            return "FLOAT";
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            // Single values are sent with DbType.Double to match the FLOAT column declared above.
            parameter.DbType = DbType.Double;

            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (Single)((double)columnValue);
        }
    }
    
}
