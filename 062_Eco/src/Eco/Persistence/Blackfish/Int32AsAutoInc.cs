/*
 * Maps an Int32 attribute to a Blackfish INTEGER AUTOINCREMENT column, whose values the database
 * assigns itself. Because of that, the mapper never writes values: both parameter methods throw
 * NotSupportedException, DefaultDbValue yields an empty string and MakeColumnAutoInc does nothing.
 * Reading goes through ColumnToValue, which returns null for DBNull or null and otherwise the
 * column value unchanged.
 */
using System;
using System.Data;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.Default;

namespace Eco.Persistence.Blackfish
{
	/// <summary>
	/// Summary description for Int32AsAutoInc.
	/// </summary>
	public sealed class Int32AsAutoInc : AbstractNumericSingleColumnAttribute, IAutoIncAttributemapping, ISingleColumnAttributemapping, IDefaultReverseMapping
	{
	    public Type ValueType()
		{
			return typeof(Int32);
		}

		public override string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
		{
			// The result is empty whatever the modeled value is, so no default is declared for the
			// column.
			return string.Empty;
		}
		
		public string ColumnType(int length)
		{
			return "INTEGER AUTOINCREMENT";
		}

		public void ValueToParameter(object value, IDataParameter parameter)
		{
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncValueToParameter);
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncStringToParameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof (Int32));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }

		public void MakeColumnAutoInc(string tableName, string columnName, IDatabase database)
		{
			// Auto increment is already on
		}
	}
}
