/*
 * Maps a byte attribute to a MySQL TINYINT(3) UNSIGNED column, whose 0..255 range matches byte.
 * ValueToParameter sends the value as DbType Byte, or DBNull for null. StringToParameter converts
 * text to a byte first. ColumnToValue expects a byte and returns it unchanged, or null for DBNull
 * or null.
 */
using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.MySql
{
	/// <summary>
	/// Summary description for ByteAsUnsingedTinyInt.
	/// </summary>
	public sealed class ByteAsUnsingedTinyInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
	    public Type ValueType()
		{
			return typeof(byte);
		}

		public string ColumnType(int length)
		{
			return "TINYINT(3) UNSIGNED";
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if( parameter==null )
				throw new ArgumentNullException("parameter");

            EnsureType(value, typeof (byte));
            parameter.DbType = DbType.Byte;
			if( value==null )
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToByte(value), parameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (byte));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }
	}
}
