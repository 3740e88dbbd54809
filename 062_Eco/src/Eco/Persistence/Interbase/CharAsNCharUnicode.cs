/*
 * Maps a single char attribute to an Interbase one-character NCHAR column in the UNICODE_FSS
 * character set. On write, ValueToParameter turns the char into a one-character string with DbType
 * StringFixedLength. On read, ColumnToValue expects a string and returns its first character.
 * StringToParameter converts text to a char first.
 */
using System;
using System.Data;
using Eco.Persistence.Default;

namespace Eco.Persistence.Interbase
{
	/// <summary>
	/// Summary description for CharAsNCharUnicode.
	/// </summary>
	public sealed class CharAsNCharUnicode : AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping
	{
	    public Type ValueType()
		{
			return typeof(char);
		}
		
		public string ColumnType(int length)
		{
			return "NCHAR(1) CHARACTER SET UNICODE_FSS";
		}
		
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter==null)
				throw new ArgumentNullException("parameter");

			EnsureType (value, typeof (char));
			parameter.DbType = DbType.StringFixedLength;
			if (value==null)
				parameter.Value = DBNull.Value;
			else 
				parameter.Value = new String((char) value,1);
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToChar(value), parameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (string));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else {
                // Only index 0 is read, so any further characters are dropped, and an empty string
                // throws IndexOutOfRangeException.
                char c = ((string)columnValue)[0];
                return c;
            }
        }
	}
}
