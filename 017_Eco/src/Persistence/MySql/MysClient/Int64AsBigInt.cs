/*
 * Maps Int64 attributes to a MySQL BIGINT column, whose signed 64-bit range matches long exactly.
 * Writes set DbType.Int64 and store null as DBNull; reads map DBNull or null to null and otherwise
 * return the driver's value unchanged.
 */
using System;
using System.Data;
using Eco.Persistence.Default;

using Eco.Globalization;

namespace Eco.Persistence.MySql.MysClient
{
    public sealed class Int64AsBigInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        #region ISingleColumnAttribute Members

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
            // The parameter is checked before the value's type.
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            EnsureType(value, typeof(Int64));
            parameter.DbType = DbType.Int64;
            if (value == null)
                parameter.Value = DBNull.Value;
            else
            {
                parameter.Value = value;
            }
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // The string is parsed by MappingUtils.ConvertStringToInt64 and then follows the same
            // path as a typed value.
            ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            EnsureType(columnValue, typeof(Int64));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            return columnValue;
        }

        #endregion

    }
}
