/*
 * Maps string attributes to a utf8 VARCHAR column sized from the modeled length, registered under
 * "StringAsUnicode" for the MySqlUnicode engine. Writes check the parameter, then store null as
 * DBNull; reads map DBNull or null back to null.
 */
using System;
using System.Data;

using System.Globalization;
namespace Eco.Persistence.MySql.MysClient
{
    public sealed class StringAsUnicodeVarChar : Default.AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        #region ISingleColumnAttribute Members

        public Type ValueType()
        {
            return typeof(string);
        }

        public string ColumnType(int length)
        {
            // Length 255 gives "VARCHAR(255) CHARACTER SET utf8"; zero or a negative length gives
            // the form without a size.
            if (length > 0)
                return String.Format(CultureInfo.InvariantCulture, "VARCHAR({0:d}) CHARACTER SET utf8", length);
            else
                return "VARCHAR CHARACTER SET utf8";
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            // The parameter is checked before the value's type.
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            EnsureType(value, typeof(string));
            if (value == null)
                parameter.Value = DBNull.Value;
            else
            {
                parameter.Value = value;
                }
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            ValueToParameter(value, parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            // Non-null values are returned as the driver supplied them.
            EnsureType(columnValue, typeof(string));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            return columnValue;
        }

        #endregion
    }
}
