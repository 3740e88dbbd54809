using System;
using System.Data;
using System.Data.OracleClient;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.OracleClient
{
    /// <summary>
    /// This attribute maps a string to the national character LOB OracleType. This type has limited OPATH querying capabilities, use StringAsVarChar2 for full functionality.
    /// </summary>
    public sealed class StringAsNClob : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        /// <summary>
        /// Returns System.String.
        /// </summary>
        /// <returns>System.String.</returns>
        public Type ValueType()
        {
            return typeof(string);
        }

        /// <summary>
        /// Returns NCLOB.
        /// </summary>
        /// <returns>NCLOB</returns>
        public string ColumnType(int length)
        {
            return "NCLOB";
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
            // Only null or string is accepted; anything else is rejected before the parameter is
            // set.
            EnsureType(value, typeof(string));
            // Unlike StringAsClob, the string is passed as is, not as a char array, and NClob is
            // set after the value.
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
            ((OracleParameter)parameter).OracleType = OracleType.NClob;
        }

        /// <summary>
        /// Sets the value of IDataParameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="parameter">The parameter.</param>
        public void StringToParameter(string value, IDataParameter parameter)
        {
            ValueToParameter(value, parameter);
        }

        /// <summary>
        /// Converts column to a value.
        /// </summary>
        /// <param name="columnValue">The column value.</param>
        /// <returns>null or a value</returns>
        public override object ColumnToValue(object columnValue)
        {
            EnsureType(columnValue, typeof(string));
            // DBNull and null both map to null; no empty-string marker is used for NCLOB columns.
            if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
            else return columnValue;
        }
    }
}
