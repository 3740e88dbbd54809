/*
 * Maps string attributes to a MySQL LONGTEXT column, registered by PersistenceMapperMySql under
 * "StringAsText". Null is written as DBNull and DBNull reads back as null; string input goes
 * through the same path as typed values.
 */
using System;
using System.Data;

namespace Eco.Persistence.MySql.MysClient
{
    public sealed class StringAsLongText : Default.AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        #region ISingleColumnAttribute Members

        public Type ValueType()
        {
            return typeof(string);
        }

        public string ColumnType(int length)
        {
            // Length is ignored; LONGTEXT holds up to 4 GB.
            return "LONGTEXT";

        }

        public string DefaultDbValue(string modeledValue, Configuration.SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            EnsureType(value, typeof(string));
            // Only Value is assigned here; no DbType is set.
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            ValueToParameter(value, parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            EnsureType(columnValue, typeof(string));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            return columnValue;
        }

        #endregion
    }
}
