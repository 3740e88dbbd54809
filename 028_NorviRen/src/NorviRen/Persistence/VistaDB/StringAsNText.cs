using System;
using System.Data;

namespace NorviRen.Persistence.VistaDB
{
    /// <summary>
    /// StringAsNText
    /// </summary>
    public sealed class StringAsNText : Eco.Persistence.Default.AbstractSingleColumnAttribute,
        Eco.Persistence.ISingleColumnAttributemapping, Eco.Persistence.IDefaultReverseMapping
    {
        #region ISingleColumnAttributemapping Members

        /// <summary>
        /// ValueType
        /// </summary>
        /// <returns>Type</returns>
        public Type ValueType()
        {
            // Strings only; EnsureType checks both directions.
            return typeof (string);
        }

        /// <summary>
        /// ColumnType
        /// </summary>
        /// <param name="length">Length</param>
        /// <returns>Column string</returns>
        public string ColumnType(int length)
        {
            // Length is ignored; all attributes with this mapping get an NTEXT column.
            return "NTEXT"; //support unicode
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
            // No DbType is assigned, so the provider infers it from the value.
            EnsureType(value, typeof (string));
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
            // String input shares the object path, so validation is identical.
            this.ValueToParameter(value, parameter);
        }

        /// <summary>
        /// ColumnToValue
        /// </summary>
        /// <param name="columnValue">Column value</param>
        /// <returns>Value</returns>
        public override object ColumnToValue(object columnValue)
        {
            // Runs ahead of the DBNull test, so DBNull has to pass EnsureType.
            EnsureType(columnValue, typeof (string));

            // DBNull and null both yield null.
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }

        #endregion
    }
}
