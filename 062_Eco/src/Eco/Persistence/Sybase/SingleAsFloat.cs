using System;
using System.Data.SqlTypes;
using System.Data;
using Eco.Persistence.Default;
using Eco.Persistence.Connection;

namespace Eco.Persistence.Sybase
{
	/// <summary>
	/// Attribute that marks a column as being a float for a Sybase Database.
	/// </summary>
	public sealed class SingleAsFloat : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
		/// <summary>
		/// Returns the Type of the value held by the column.
		/// </summary>
		/// <returns>The Type.</returns>
		public Type ValueType()
		{
			return typeof(System.Single);
		}

		/// <summary>
		/// Gets the type of the column.
		/// </summary>
		/// <param name="length">The length of the column.</param>
		/// <returns>A string representing the type.</returns>
		public string ColumnType(int length)
		{
			return "FLOAT";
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

			EnsureType(value, typeof(float));
			// The column is a database FLOAT, so the single is widened to double when sent.
			parameter.DbType = DbType.Double;
			if (value == null)
				parameter.Value = System.DBNull.Value;
			else
				parameter.Value = (double)(float)value;
		}

		/// <summary>
		/// Assigns an IDataParameter based on a string.
		/// </summary>
		/// <param name="value">The string to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void StringToParameter(string value, IDataParameter parameter)
		{
			ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
		}

		/// <summary>
		/// Converts a columnvalue to the value correspondig to the attribute.
		/// </summary>
		/// <param name="columnValue">The value of the column.</param>
		/// <returns>The converted object.</returns>
		public override object ColumnToValue(object columnValue)
		{
			EnsureType(columnValue, typeof(System.Double));
			if (Convert.IsDBNull(columnValue) || columnValue == null)
				return null;
			else
			{
				// The column reads back as double and is narrowed back to single. Precision beyond
				// a float is lost.
				return (float)(double)columnValue;
			}
		}
	}
}
