/*
 * Maps byte[] attributes to a MySQL MEDIUMBLOB column. Writes use DbType.Binary with null stored
 * as DBNull; reads turn DBNull or null back into null. String input is rejected, and equality
 * compares array contents rather than references.
 */
using System;
using System.Data;

namespace Eco.Persistence.MySql.MysClient
{
    public sealed class ByteArrayAsBlob : Default.AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        #region ISingleColumnAttribute Members

        public Type ValueType()
        {
            return typeof(byte[]);
        }

        public string ColumnType(int length)
        {
            // Length is ignored; MEDIUMBLOB holds up to 16,777,215 bytes.
            return "MEDIUMBLOB";
        }

        public string DefaultDbValue(string modeledValue, Configuration.SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            EnsureType(value, typeof(byte[]));
            parameter.DbType = DbType.Binary;
            if (value == null)
                parameter.Value = DBNull.Value;
            else
            parameter.Value = (byte[])value;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // Always throws, so a string-sourced value can never be stored through this mapping.
            throw new InvalidOperationException(PersistenceStringRes.sCannotConvertStringToByteArray);
        }

        public override object ColumnToValue(object columnValue)
        {
            EnsureType(columnValue, typeof(byte[]));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            return columnValue;
        }

        public override bool IsEqual(object value, object columnValue)
        {
            // The column value goes through ColumnToValue first, so a DBNull column compares like
            // a null attribute.
            return Eco.Persistence.Default.MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
        }

        #endregion
    }
}
