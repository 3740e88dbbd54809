using System;
using System.Data;
using System.Data.OracleClient;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.OracleClient
{
    /// <summary>
    /// This attribute maps a string to a character LOB OracleType. This type has limited OPATH querying capabilities, use StringAsVarChar2 for full functionality.
    /// </summary>
    public sealed class StringAsClob : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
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
        /// Returns CLOB.
        /// </summary>
        /// <returns>CLOB</returns>
        public string ColumnType(int length)
        {
            return "CLOB";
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
            // The string goes in as a char array; the OracleType is set last, after the value.
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = ((string)value).ToCharArray();
            ((OracleParameter)parameter).OracleType = OracleType.Clob;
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
            // A NULL column and a null value both read back as null, so an empty text written here
            // is not told apart from a missing one on read.
            if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
            else return columnValue;
        }
    }
}
