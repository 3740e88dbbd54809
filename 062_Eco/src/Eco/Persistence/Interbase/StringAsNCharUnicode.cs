/*
 * Maps a string attribute to an Interbase fixed-length CHAR(n) column in the UNICODE_FSS character
 * set. Strings pass unchanged in both directions. ValueToParameter sets DbType StringFixedLength
 * and uses DBNull for null, StringToParameter hands the text straight to it, and ColumnToValue
 * returns null for DBNull or null.
 */
using System;
using System.Data;
using System.Globalization;
using Eco.Persistence.Default;

namespace Eco.Persistence.Interbase
{
	/// <summary>
	/// Summary description for StringAsNCharUnicode.
	/// </summary>
	public sealed class StringAsNCharUnicode : AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping
	{
	    public Type ValueType()
		{
			return typeof(string);
		}
		
		public string ColumnType(int length)
		{
			// For example, length 40 gives CHAR(40) CHARACTER SET UNICODE_FSS.
			return String.Format(CultureInfo.InvariantCulture, "CHAR({0:d}) CHARACTER SET UNICODE_FSS",length);
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter==null)
				throw new ArgumentNullException("parameter");

			EnsureType (value, typeof (string));
			parameter.DbType = DbType.StringFixedLength;
			if (value==null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(value, parameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (string));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }
	}
}
