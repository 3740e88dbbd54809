using System;
using System.Data.SqlTypes;
using System.Data;
using Eco.Persistence.Default;
using Eco.Persistence.Connection;

namespace Eco.Persistence.SqlServer
{
	/// <summary>
	/// Attribute that marks an integer column as being an integer in a MS Sql database.
	/// </summary>
	public sealed class Int32AsInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		/// <summary>
		/// Returns the Type of the value held by the column.
		/// </summary>
		/// <returns>The Type.</returns>
		public Type ValueType()
		{
			return typeof(int);
		}

		/// <summary>
		/// Gets the type of the column.
		/// </summary>
		/// <param name="length">The length of the column.</param>
		/// <returns>A string representing the type.</returns>
		public string ColumnType(int length)
		{
			return "INT";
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

			// Null passes through and becomes DBNull below.
			EnsureType(value, typeof(int));
			parameter.DbType = DbType.Int32;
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
			ValueToParameter(MappingUtils.ConvertStringToInt32(value), parameter);
		}

		/// <summary>
		/// Converts a columnvalue to the value correspondig to the attribute.
		/// </summary>
		/// <param name="columnValue">The value of the column.</param>
		/// <returns>The converted object.</returns>
		public override object ColumnToValue(object columnValue)
		{
			// Null and DBNull both map to null. Other values are returned as they came from the
			// reader.
			EnsureType(columnValue, typeof(int));
			if (Convert.IsDBNull(columnValue) || columnValue == null)
				return null;
			else
				return columnValue;
		}
	}
}
