/*
 * Maps byte[] attribute values to a Firebird BLOB column. Outgoing values go into a Binary
 * parameter, with null sent as DBNull. Incoming column values come back as the same array, or
 * null. Equality compares array contents rather than references.
 */
using System;
using System.Data;

namespace Eco.Persistence.Firebird
{
    /// <summary>
    /// Maps byte arrays to a BLOB column whatever the modeled length; the mapping information that
    /// CreateDatabaseSchema saves is one.
    /// </summary>
    public sealed class ByteArrayAsBlob : Default.AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public Type ValueType()
        {
            return typeof(byte[]);
        }

        /// <summary>
        /// The length is ignored, so every modeled length maps to the same unsized BLOB type.
        /// </summary>
        public string ColumnType(int length)
        {
            return "BLOB";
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
            // Always throws: this mapping gives a byte array no text form, so setting this
            // column's parameter from a string is not supported.
            throw new InvalidOperationException(PersistenceStringRes.sCannotConvertStringToByteArray);
        }

        public override object ColumnToValue(object columnValue)
        {
            EnsureType(columnValue, typeof(byte[]));
            // Both DBNull and null read as a missing value, so a NULL column yields null, never an
            // empty array.
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            return columnValue;
        }

        public override bool IsEqual(object value, object columnValue)
        {
            // The column value is normalised first, so a DBNull column compares as null against
            // the value.
            return Eco.Persistence.Default.MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
        }
    }
}
