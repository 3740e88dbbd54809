using System;
using System.Data;
using System.Data.OracleClient;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.OracleClient
{
    /// <summary>
    /// This attribute maps a byte[] to a blob binary data column in Oracle
    /// </summary>
    public sealed class ByteArrayAsBlob : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        /// <summary>
        /// Returns System.Byte[].
        /// </summary>
        /// <returns>System.Byte[].</returns>
        public Type ValueType()
        {
            return typeof(byte[]);
        }

        /// <summary>
        /// Returns BLOB.
        /// </summary>
        /// <returns>BLOB</returns>
        public string ColumnType(int length)
        {
            return "BLOB";
        }

        /// <summary>
        /// Returns modeledValue.
        /// </summary>
        /// <param name="modeledValue">The modeled value.</param>
        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        /// <summary>
        /// Sets the value of IDataParameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="parameter">The parameter.</param>
        public void ValueToParameter(object value, IDataParameter parameter)
        {
            // Rejects values that are neither null nor byte[] before the parameter is touched.
            EnsureType(value, typeof(byte[]));

            // DbType is set before OracleType so the Blob type is the one that stays on the
            // parameter.
            parameter.DbType = DbType.Binary;
            ((OracleParameter)parameter).OracleType = OracleType.Blob;
            // A null array is sent as a null LOB, so the column stores NULL rather than an empty
            // BLOB.
            if (value == null)
                parameter.Value = OracleLob.Null;
            else
            {
                parameter.Value = value;
            }
        }

        /// <summary>
        /// String values are not suppoted.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="parameter">The parameter.</param>
        /// <exception cref="System.InvalidOperationException">Always.</exception>
        public void StringToParameter(string value, IDataParameter parameter)
        {
            // A BLOB column cannot be filled from text, so string input is always refused.
            throw new InvalidOperationException(PersistenceStringRes.sCannotConvertStringToByteArray);
        }

        /// <summary>
        /// Converts column to a value.
        /// </summary>
        /// <param name="columnValue">The column value.</param>
        /// <returns>null or a value</returns>
        public override object ColumnToValue(object columnValue)
        {
            EnsureType(columnValue, typeof(byte[]));

            // DBNull and null both come back as null, so callers never see DBNull.
            if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
            else
            {
                return columnValue;
            }
        }

        /// <summary>
        /// Returns true if column is equal to value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="columnValue">The column value.</param>
        /// <returns>True or false.</returns>
        public override bool IsEqual(object value, object columnValue)
        {
            // Compares array contents rather than references, after turning DBNull into null.
            return MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
        }
    }
}
