using System;
using System.Data.SqlTypes;
using System.Data;
using Eco.Persistence.Default;
using Eco.Persistence.Connection;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Sybase
{
	/// <summary>
	/// Attribute that marks an integer column as being an autoincrement(identity) in a Sybase database.
	/// </summary>
	public sealed class Int32AsNumericIdentity : AbstractNumericSingleColumnAttribute, IAutoIncAttributemapping, ISingleColumnAttributemapping, IDefaultReverseMapping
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
		/// Gets the string representation of parameter value. Used by Code generator to create string constants for default values.  
		/// Override DefaultDbValue to customize return string
		/// </summary>
		/// <param name="modeledValue">The modeled value as string 1, 23 etc</param>
		/// <param name="sqlDatabaseConfig">Database config, includeing locale settings for datetime, locale for numerical types</param>
		/// <returns></returns>
		public override string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			// Identity columns are filled by the database, so no default is emitted.
			return string.Empty; // this attribute don't have default values
		}

		/// <summary>
		/// Gets the type of the column.
		/// </summary>
		/// <param name="length">The length of the column.</param>
		/// <returns>A string representing the type.</returns>
		public string ColumnType(int length)
		{
			// NUMERIC(9,0) holds at most nine digits, so every stored value fits the Int32 that
			// ColumnToValue casts to.
			return "NUMERIC(9,0) IDENTITY";
		}

		/// <summary>
		/// Assigns an IDataParameter based on a value.
		/// </summary>
		/// <param name="value">The value to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void ValueToParameter(object value, IDataParameter parameter)
		{
			// Values for an identity column come from the database, so writing through a parameter
			// is not supported.
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncValueToParameter);
		}

		/// <summary>
		/// Assigns an IDataParameter based on a string.
		/// </summary>
		/// <param name="value">The string to assign.</param>
		/// <param name="parameter">The IDataParameter to assign to.</param>
		public void StringToParameter(string value, IDataParameter parameter)
		{
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncStringToParameter);
		}

		/// <summary>
		/// Converts a columnvalue to the value correspondig to the attribute.
		/// </summary>
		/// <param name="columnValue">The value of the column.</param>
		/// <returns>The converted object.</returns>
		public override object ColumnToValue(object columnValue)
		{
			// NUMERIC columns come back as decimal and are cast to int.
			EnsureType(columnValue, typeof(decimal));
			if (Convert.IsDBNull(columnValue) || columnValue == null)
				return null;
			else
				return (int)(decimal)columnValue;
		}

		/// <summary>
		/// Does nothing. Used for intentation purpose.
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="columnName"></param>
		/// <param name="database"></param>
		public void MakeColumnAutoInc(string tableName, string columnName, IDatabase database)
		{

		}
	}
}
