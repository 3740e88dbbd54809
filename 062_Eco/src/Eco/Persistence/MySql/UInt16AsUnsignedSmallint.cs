/*
 * Maps a UInt16 attribute to a MySQL SMALLINT(5) UNSIGNED column, whose 0..65535 range matches
 * UInt16. Values go out with DbType UInt16, or as DBNull for null. They come back unchanged
 * through ColumnToValue, which returns null for DBNull or null.
 */
using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.MySql
{
	/// <summary>
    /// Summary description for UInt16AsUnsignedSmallint.
	/// </summary>
    public sealed class UInt16AsUnsignedSmallint : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
	    public Type ValueType()
		{
            return typeof(UInt16);
		}

		public string ColumnType(int length)
		{
			return "SMALLINT(5) UNSIGNED";
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if( parameter==null )
				throw new ArgumentNullException("parameter");

            EnsureType(value, typeof(UInt16));
            parameter.DbType = DbType.UInt16;
			if( value==null )
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

        /// <summary>
        /// The text is parsed as a UInt16 and then goes through the UInt16 type check.
        /// </summary>
        public void StringToParameter(string value, IDataParameter parameter) {
            // Null or empty text gives a null value and so DBNull. Other text is parsed with the
            // invariant culture, so 65535 is accepted, while -1 or 65536 throws OverflowException
            // and non-numeric text throws FormatException.
            ValueToParameter(string.IsNullOrEmpty(value) ? null : UInt16.Parse(value, System.Globalization.CultureInfo.InvariantCulture), parameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (UInt16));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }
	}
}
