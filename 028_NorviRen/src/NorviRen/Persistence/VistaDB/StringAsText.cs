/*
 * Maps a modeled string attribute to a VistaDB TEXT column. Values are written to parameters typed
 * DbType.String, with null sent as DBNull. Column values come back with DBNull or null turned into
 * null. Sorting uses a cast expression instead of the bare column, and PersistenceMapperVistaDB
 * registers this class under the StringAsText key.
 */
using System;
using System.Data;

namespace NorviRen.Persistence.VistaDB
{
    /// <summary>
    /// StringAsText
    /// </summary>
    public sealed class StringAsText : Eco.Persistence.Default.AbstractSingleColumnAttribute,
        Eco.Persistence.ISingleColumnAttributemapping, Eco.Persistence.IDefaultReverseMapping, Eco.Persistence.ICustomOrderByMapping
    {
        #region ISingleColumnAttributemapping Members

        /// <summary>
        /// ValueType
        /// </summary>
        /// <returns>Type</returns>
        public Type ValueType()
        {
            return typeof (string);
        }

        /// <summary>
        /// ColumnType
        /// </summary>
        /// <param name="length">Length</param>
        /// <returns>Column string</returns>
        public string ColumnType(int length)
        {
            // The length argument is ignored, so every requested length yields plain TEXT.
            return "TEXT";
        }

        /// <summary>
        /// DefaultDbValue
        /// </summary>
        /// <param name="modeledValue">Modeled value</param>
        /// <param name="sqlDatabaseConfig">Config</param>
        /// <returns>Result</returns>
        public string DefaultDbValue(string modeledValue, Eco.Persistence.Configuration.SqlDatabaseConfig sqlDatabaseConfig)
        {
            // The modeled default text is returned unchanged.
            return modeledValue;
        }

        /// <summary>
        /// ValueToParameter
        /// </summary>
        /// <param name="value">Value to parameter</param>
        /// <param name="parameter">Parameter</param>
        public void ValueToParameter(object value, IDataParameter parameter)
        {
            // Runs on the raw value before the null check, so it also sees null.
            EnsureType(value, typeof (string));
            // DbType is set before Value for both null and non-null input, so a DBNull parameter
            // still carries the String type.
            parameter.DbType = System.Data.DbType.String;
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
            // A string goes through the same path as a modeled value, so a null string also
            // becomes DBNull.
            this.ValueToParameter(value, parameter);
        }

        /// <summary>
        /// ColumnToValue
        /// </summary>
        /// <param name="columnValue">Column value</param>
        /// <returns>Value</returns>
        public override object ColumnToValue(object columnValue)
        {
            EnsureType(columnValue, typeof (string));
            // Both DBNull and null yield null; any other value is returned as is, without
            // conversion.
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }

        /// <summary>
        /// Implements ICustomOrderByMapping: for example, column T.Notes gives CAST(T.Notes as
        /// NVARCHAR(4000)), so ordering compares the cast value rather than the TEXT column itself.
        /// </summary>
        public string GetOrderableColumn(string column)
        {
            return "CAST(" + column + " as NVARCHAR(4000))";
        }

        #endregion
    }
}
