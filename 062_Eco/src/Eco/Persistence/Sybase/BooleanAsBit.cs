using System;
using System.Data.SqlTypes;
using System.Data;
using Eco.Persistence.Default;
using System.Globalization;
using Eco.Persistence.Configuration;
using Eco.Globalization;
using Eco.Persistence.Connection;

namespace Eco.Persistence.Sybase
{
	/// <summary>
	/// Attribute that marks a column as being a boolean in a Sybase database.
	/// </summary>
	public sealed class BooleanAsBit : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		/// <summary>
		/// Returns the Type of the value held by the column.
		/// </summary>
		/// <returns>The Type.</returns>
		public Type ValueType()
		{
			return typeof(bool);
		}

		/// <summary>
		/// Gets the type of the column.
		/// </summary>
		/// <param name="length">The length of the column.</param>
		/// <returns>A string representing the type.</returns>
		public string ColumnType(int length)
		{
			return "BIT";
		}

		/// <summary>
		/// Gets the string representation of the default value of the attribute.
		/// </summary>
		/// <param name="modeledValue">The expected default value.</param>
		/// <param name="sqlDatabaseConfig">Contains setup for type conversion, locale etc</param>
		/// <returns>A string representing the value.</returns>
		public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			// An empty or null modeled default becomes "0", which stores false in the BIT column.
			bool parsed;
			if (modeledValue == null || modeledValue.Length == 0)
				return 0.ToString(CultureInfo.InvariantCulture);
			else if (bool.TryParse(modeledValue, out parsed))
				return (parsed ? 1 : 0).ToString(CultureInfo.InvariantCulture);
			else
				return modeledValue;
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

			EnsureType(value, typeof(bool));
			parameter.DbType =DbType.Boolean;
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
			ValueToParameter(MappingUtils.ConvertStringToBoolean(value), parameter);
		}

		/// <summary>
		/// Converts a columnvalue to the value correspondig to the attribute.
		/// </summary>
		/// <param name="columnValue">The value of the column.</param>
		/// <returns>The converted object.</returns>
		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(bool));
			if (Convert.IsDBNull(columnValue) || columnValue == null)
				return null;
			else
				return (bool)columnValue;
		}

	}
}
