/*
 * Maps an Int64 attribute to a Blackfish BIGINT column. ValueToParameter sends values with DbType
 * Int64, or DBNull for null, and StringToParameter converts text to Int64 before making the same
 * call. ColumnToValue returns null for DBNull or null and otherwise the value unboxed as Int64.
 */
using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.Blackfish
{
	/// <summary>
	/// Summary description for Int64AsBigInt.
	/// </summary>
	public sealed class Int64AsBigInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
	    public Type ValueType() {
	        return typeof (Int64);
	    }

	    public string ColumnType(int length) {
	        return "BIGINT";
	    }

	    public void ValueToParameter(object value, IDataParameter parameter) {
	        if (parameter == null)
	            throw new ArgumentNullException("parameter");

	        EnsureType(value, typeof (Int64));
            // The DbType is set before the null test, so a NULL parameter still carries the Int64
            // type.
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
            EnsureType(columnValue, typeof (Int64));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (Int64) columnValue;
        }
	}
}
