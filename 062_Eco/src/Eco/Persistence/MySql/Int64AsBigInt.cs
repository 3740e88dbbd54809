/*
 * Maps an Int64 attribute to a MySQL BIGINT column. ValueToParameter sends values with DbType
 * Int64, or DBNull for null, and StringToParameter converts text to Int64 first. On read,
 * ColumnToValue expects a decimal, unboxes it and converts it to long.
 */
using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.MySql
{
	/// <summary>
	/// Summary description for Int64AsBigInt.
	/// </summary>
	public sealed class Int64AsBigInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
	    public Type ValueType()
		{
			return typeof(Int64);
		}

		public string ColumnType(int length)
		{
			return "BIGINT";
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
		    if( parameter==null )
				throw new ArgumentNullException("parameter");

            EnsureType(value, typeof(Int64));
            parameter.DbType = DbType.Int64;
			if( value==null )
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
        }

        public override object ColumnToValue(object columnValue) {
            // The value is unboxed as decimal first, since a boxed decimal can't be unboxed
            // directly to long. Any fraction is truncated toward zero, so 7.9m gives 7.
            EnsureType(columnValue, typeof (decimal));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (long) (decimal) columnValue;
        }
	}
}
