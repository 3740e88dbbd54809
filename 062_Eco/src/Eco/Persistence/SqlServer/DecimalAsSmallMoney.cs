using System;
using System.Data.SqlTypes;
using System.Data;
using Eco.Persistence.Default;
using Eco.Persistence.Connection;

namespace Eco.Persistence.SqlServer
{
	/// <summary>
	/// Attribute that marks a decimal column as being a smallmoney in a MS Sql database.
	/// </summary>
	public sealed class DecimalAsSmallMoney : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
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
			// The column is SMALLMONEY whatever the length. Its range is much narrower than
			// decimal's.
			return string.Format("SMALLMONEY");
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
			// Values are not range-checked against SMALLMONEY here, so the database decides on
			// overflow.
			parameter.DbType = DbType.Currency;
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
			// Null and DBNull both map to null. Otherwise the decimal from the reader is returned
			// unchanged.
			EnsureType(columnValue, typeof(decimal));
			if (Convert.IsDBNull(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
	}
}
