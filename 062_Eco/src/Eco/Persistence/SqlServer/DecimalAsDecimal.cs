using System;
using System.Data.SqlTypes;
using System.Data;
using Eco.Persistence.Default;
using Eco.Persistence.Connection;
using System.Globalization;
using Eco.Globalization;

namespace Eco.Persistence.SqlServer
{
	/// <summary>
	/// Attribute that marks a decimal column as being a decimal in a MS Sql database.
	/// </summary>
	public sealed class DecimalAsDecimal : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping, INumericAttributeMapping
	{
		/// <summary>
		/// Returns the Type of the value held by the column.
		/// </summary>
		/// <returns>The Type.</returns>
		public Type ValueType()
		{
			return typeof(decimal);
		}

		/// <summary>
		/// Gets the type of the column.
		/// </summary>
		/// <param name="length">The length of the column.</param>
		/// <returns>A string representing the type.</returns>
		public string ColumnType(int length)
		{
			// The precision is capped at 38 and the scale is fixed at 2. Example: a length of 50
			// gives DECIMAL(38,2).
			return String.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},2)", Math.Min(length, 38)); // We assume that the scale is 2
		}

		/// <summary>
		/// Gets the type of the column for a given precision and scale.
		/// </summary>
		/// <param name="precision">The precision of the column, at most 38.</param>
		/// <param name="scale">The scale of the column.</param>
		/// <returns>A string representing the type.</returns>
		public string ColumnType(int precision, int scale)
		{
			// Only the precision is capped at 38. The scale is passed through unchecked.
			return String.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},{1})", Math.Min(precision, 38),scale);
		}

		/// <summary>
		/// Assigns an IDataParameter based on a value.
		/// </summary>
		/// <param name="value">The value to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");

			EnsureType(value, typeof(decimal));
			// The decimal is passed unchanged. Any rounding to the column's scale happens in the
			// database.
			parameter.DbType = DbType.Decimal;
			if (value == null)
				parameter.Value = System.DBNull.Value;
			else
				parameter.Value = value;
		}

		/// <summary>
		/// Assigns an IDataParameter based on a string.
		/// </summary>
		/// <param name="value">The string to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void StringToParameter(string value, IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToDecimal(value), parameter);
		}

		/// <summary>
		/// Converts a columnvalue to the value correspondig to the attribute.
		/// </summary>
		/// <param name="columnValue">The value of the column.</param>
		/// <returns>The converted object.</returns>
		public override object ColumnToValue(object columnValue)
		{
			// Null and DBNull both map to null. Otherwise the reader's decimal is returned as it
			// is.
			EnsureType(columnValue, typeof(decimal));
			if (Convert.IsDBNull(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}

	}
}
