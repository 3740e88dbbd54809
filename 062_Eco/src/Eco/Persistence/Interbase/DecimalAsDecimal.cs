/*
 * Maps a decimal attribute to an Interbase DECIMAL column, with precision capped at 18 digits. Two
 * ColumnType overloads build the type: one takes a length and uses a fixed scale of 2, the other
 * takes an explicit precision and scale. Values pass through unchanged in both directions, with
 * DbType Decimal going out and null standing for DBNull coming back.
 */
using System;
using System.Data;
using System.Globalization;
using Eco.Persistence.Default;

namespace Eco.Persistence.Interbase
{
	/// <summary>
	/// Decimal data type, size max 18 digits
	/// </summary>
	public sealed class DecimalAsDecimal : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping, INumericAttributeMapping
	{
	    public Type ValueType() {
	        return typeof(decimal);
	    }

	    public string ColumnType(int length) {
			// For example, length 10 gives DECIMAL(10,2) and length 30 gives DECIMAL(18,2).
			return string.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},2)", Math.Min(length, 18));
        }

		public string ColumnType(int precision, int scale)
		{
			// Only the precision is capped and the scale goes in as given, so (30, 4) gives
			// DECIMAL(18,4).
			return string.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},{1})", Math.Min(precision, 18), scale);
        }

        public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter==null)
				throw new ArgumentNullException("parameter");

			EnsureType(value, typeof(decimal));
			parameter.DbType = DbType.Decimal;
			if (value==null)
				parameter.Value = DBNull.Value;
			else
				parameter.Value = value;
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToDecimal(value), parameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (decimal));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }
	}
}
