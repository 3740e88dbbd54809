using System;
using System.Data;

namespace NorviRen.Persistence.VistaDB
{
    /// <summary>
    /// ByteArrayAsImage
    /// </summary>
    public sealed class ByteArrayAsImage : Eco.Persistence.Default.AbstractSingleColumnAttribute,
        Eco.Persistence.ISingleColumnAttributemapping, Eco.Persistence.IDefaultReverseMapping
    {
        #region ISingleColumnAttributemapping Members

        /// <summary>
        /// ValueType
        /// </summary>
        /// <returns>Type</returns>
        public Type ValueType()
        {
            // Values mapped here are byte arrays; ColumnToValue hands back whatever the reader
            // returned without conversion.
            return typeof (byte[]);
        }

        /// <summary>
        /// ColumnType
        /// </summary>
        /// <param name="length">Length</param>
        /// <returns>Column string</returns>
        public string ColumnType(int length)
        {
            // The length argument is ignored, so every attribute using this mapping gets the same
            // IMAGE column regardless of modeled size.
            return "IMAGE";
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
            // DbType is set before the value so a null still goes out as a binary parameter rather
            // than an untyped one.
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
            // Binary values have no string form, so any attempt to bind one from text fails here
            // instead of storing garbage.
            throw new InvalidOperationException(Eco.Persistence.PersistenceStringRes.sCannotConvertImageToString);
        }

        /// <summary>
        /// ColumnToValue
        /// </summary>
        /// <param name="columnValue">Column value</param>
        /// <returns>Value</returns>
        public override object ColumnToValue(object columnValue)
        {
            // Both DBNull and null read back as null, so an empty column and a missing value look
            // the same to the model.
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
            // Compares contents, not references; the column value is normalised first so DBNull
            // counts as equal to a null array.
            return Eco.Persistence.Default.MappingUtils.ByteArraysAreEqual(value, this.ColumnToValue(columnValue));
        }
        #endregion
    }
}
