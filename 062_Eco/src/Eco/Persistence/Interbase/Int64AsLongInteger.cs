/*
 * Maps an Int64 attribute to an Interbase NUMERIC(18,0) column. Values are sent as Int64
 * parameters, or DBNull for null, and StringToParameter converts text to Int64 first. On read the
 * column value is expected as a decimal, which ColumnToValue unboxes and converts to Int64.
 */
using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.Interbase
{
	/// <summary>
	/// Summary description for Int64AsLongInteger.
	/// </summary>
	public sealed class Int64AsLongInteger : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
	    public Type ValueType() {
	        return typeof (Int64);
	    }

	    public string ColumnType(int length) {
	        return "NUMERIC(18,0)";
	    }

	    public void ValueToParameter(object value, IDataParameter parameter) {
	        if (parameter == null)
	            throw new ArgumentNullException("parameter");

	        EnsureType(value, typeof (Int64));
            parameter.DbType = DbType.Int64;
	        if (value == null)
	            parameter.Value = DBNull.Value;
	        else
	            parameter.Value = value;
	    }

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
        }

        public override object ColumnToValue(object columnValue) {
            // The value is unboxed as decimal before the cast to Int64, since a boxed decimal
            // can't be unboxed to long directly. Scale 0 means no fraction is lost, so 42m becomes
            // 42L.
            EnsureType(columnValue, typeof (decimal));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (Int64) (decimal) columnValue;
        }
	}
}
