using System;
using System.Data;

namespace NorviRen.Persistence.VistaDB
{
    /// <summary>
    /// StringAsNVarChar510
    /// </summary>
    public sealed class StringAsNVarChar510 : Eco.Persistence.Default.AbstractSingleColumnAttribute,
        Eco.Persistence.ISingleColumnAttributemapping, Eco.Persistence.IDefaultReverseMapping
    {
        #region ISingleColumnAttributemapping Members

        /// <summary>
        /// ValueType
        /// </summary>
        /// <returns>Type</returns>
        public Type ValueType()
        {
            // Strings only; the type is enforced by EnsureType on both directions.
            return typeof(string);
        }

        /// <summary>
        /// ColumnType
        /// </summary>
        /// <param name="length">Length</param>
        /// <returns>Column string</returns>
        public string ColumnType(int length)
        {
            // Fixed at 510 characters whatever length is modeled; longer values depend on the
            // engine's truncation or error behaviour.
            return "NVARCHAR(510)";
        }

        /// <summary>
        /// DefaultDbValue
        /// </summary>
        /// <param name="modeledValue">Modeled value</param>
        /// <param name="sqlDatabaseConfig">Config</param>
        /// <returns>Result</returns>
        public string DefaultDbValue(string modeledValue, Eco.Persistence.Configuration.SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        /// <summary>
        /// ValueToParameter
        /// </summary>
        /// <param name="value">Value to parameter</param>
        /// <param name="parameter">Parameter</param>
        public void ValueToParameter(object value, IDataParameter parameter)
        {
            // No DbType is set here, so the provider infers it from the value; a null goes out as
            // DBNull with no declared type.
            EnsureType(value, typeof(string));
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        /// <summary>
        /// StringToParameter
        /// </summary>
        /// <param name="value">String</param>
        /// <param name="parameter">Parameter</param>
        public void StringToParameter(string value, IDataParameter parameter)
        {
            // String input needs no conversion, so it reuses the object path.
            ValueToParameter(value, parameter);
        }

        /// <summary>
        /// ColumnToValue
        /// </summary>
        /// <param name="columnValue">Column value</param>
        /// <returns>Value</returns>
        public override object ColumnToValue(object columnValue)
        {
            // Runs before the DBNull check, so EnsureType has to let DBNull through for empty
            // columns to load.
            EnsureType(columnValue, typeof(string));

            // DBNull and null both map to a null string.
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }

        #endregion
    }
}
