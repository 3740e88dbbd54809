using System;
using System.Data;

namespace NorviRen.Persistence.VistaDB
{
    /// <summary>
    /// ByteArrayAsVarbinary //VARBINARY
    /// </summary>
    public sealed class ByteArrayAsVarbinaryMax : Eco.Persistence.Default.AbstractSingleColumnAttribute,
        Eco.Persistence.ISingleColumnAttributemapping, Eco.Persistence.IDefaultReverseMapping
    {
        #region ISingleColumnAttributemapping Members

        /// <summary>
        /// ValueType
        /// </summary>
        /// <returns>Type</returns>
        public Type ValueType()
        {
            // Same value type as ByteArrayAsImage; only the column type differs, so both can serve
            // a byte array attribute.
            return typeof (byte[]);
        }

        /// <summary>
        /// ColumnType
        /// </summary>
        /// <param name="length">Length</param>
        /// <returns>Column string</returns>
        public string ColumnType(int length)
        {
            // Length is ignored; every attribute gets an unbounded VARBINARY column.
            return "VARBINARY(MAX)";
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
            // Binary DbType is set up front so that a null is still bound as a binary parameter.
            parameter.DbType = System.Data.DbType.Binary;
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
            // Byte arrays cannot be built from text, so string binding always throws.
            throw new InvalidOperationException(Eco.Persistence.PersistenceStringRes.sCannotConvertImageToString);
        }

        /// <summary>
        /// ColumnToValue
        /// </summary>
        /// <param name="columnValue">Column value</param>
        /// <returns>Value</returns>
        public override object ColumnToValue(object columnValue)
        {
            // DBNull and null both become null, so the model never sees DBNull.
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            else
                return columnValue;
        }

        /// <summary>
        /// IsEqual
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="columnValue">Column value</param>
        /// <returns>Bool</returns>
        public override bool IsEqual(object value, object columnValue)
        {
            // Content comparison after normalising the column value, so DBNull equals a null array
            // and two arrays with the same bytes match.
            return Eco.Persistence.Default.MappingUtils.ByteArraysAreEqual(value, this.ColumnToValue(columnValue));
        }

        #endregion
    }

}
