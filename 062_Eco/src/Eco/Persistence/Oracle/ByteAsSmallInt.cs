using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.Oracle
{
	/// <summary>
	/// Summary description for ByteAsSmallInt.
	/// </summary>
	public sealed class ByteAsSmallInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
	{
	    /// <summary>
	    /// A byte attribute is stored in a SMALLINT column, which is wider than the byte range
	    /// 0..255.
	    /// </summary>
	    public Type ValueType() {
	        return typeof(byte);
	    }

	    public string ColumnType(int length) {
	        return "SMALLINT";
	    } 

		/// <summary>
		/// The byte is widened to short to match the Int16 parameter type. For example, (byte)200
		/// is bound as (short)200. Null becomes DBNull.
		/// </summary>
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if( parameter==null )
				throw new ArgumentNullException("parameter");

            EnsureType(value, typeof (byte));
            parameter.DbType = DbType.Int16;
			if( value==null )
				parameter.Value = DBNull.Value;
			else
                parameter.Value = (short)(byte) value;
		}

        /// <summary>
        /// The text is parsed as Int16 and narrowed to byte before it is passed on, so it gets past
        /// the byte type check in ValueToParameter. A value outside 0..255 throws.
        /// </summary>
        public void StringToParameter(string value, IDataParameter parameter) {
            object parsed = MappingUtils.ConvertStringToInt16(value);
            ValueToParameter(parsed == null ? null : Convert.ToByte(parsed), parameter);
        }

        /// <summary>
        /// The column arrives as decimal and is cast down to byte. DBNull or null gives null.
        /// </summary>
        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (decimal));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return (byte)(decimal) columnValue;
        }
	}
}
