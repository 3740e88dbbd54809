/*
 * Maps an Int64 attribute to an Oracle NUMERIC(18,0) column. Values go out as a boxed Int64 in a
 * parameter tagged DbType Decimal, or as DBNull for null. StringToParameter converts text to Int64
 * first. On read, ColumnToValue expects a decimal and converts it to long.
 */
using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.Oracle
{
    /// <summary>
    /// Summary description for Int64AsLongInteger.
    /// </summary>
    public sealed class Int64AsLongInteger : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public Type ValueType()
        {
            return typeof(Int64);
        }

        public string ColumnType(int length)
        {
            return "NUMERIC(18,0)";
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");

            EnsureType(value, typeof(Int64));
            parameter.DbType = DbType.Decimal;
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
            // The decimal is unboxed before the cast to long, because a boxed decimal can't be
            // unboxed to long directly. NUMERIC(18,0) has no fraction, so 123m reads back as 123L.
            EnsureType(columnValue, typeof(decimal));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (long)(decimal)columnValue;
        }
    }
}
