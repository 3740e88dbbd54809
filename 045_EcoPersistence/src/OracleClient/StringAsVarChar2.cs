using System;
using System.Data;
using System.Data.OracleClient;
using System.Globalization;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

namespace Eco.Persistence.OracleClient
{
    /// <summary>
    /// This attribute maps a string to an Oracle VARCHAR2 type.
    /// </summary>
    public sealed class StringAsVarChar2 : AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        /// <summary>
        /// This is a special mark for an empty non-nullable string when it is saved into a database. Reading from database will map well to the string used here.
        /// </summary>
        public static string EmptyStringMarker = "<<EMPTY_STRING>>";

        /// <summary>
        /// Returns System.String.
        /// </summary>
        /// <returns>System.String.</returns>
        public Type ValueType()
        {
            return typeof(string);
        }

        /// <summary>
        /// Returns VARCHAR2(length).
        /// </summary>
        /// <returns>VARCHAR2(length)</returns>
        public string ColumnType(int length)
        {
            // Invariant culture keeps the digits plain; a length of 255 gives "VARCHAR2(255)".
            return string.Format(CultureInfo.InvariantCulture, "VARCHAR2({0:d})", length);
        }

        /// <summary>
        /// Sets the value of IDataParameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="parameter">The parameter.</param>
        public void ValueToParameter(object value, IDataParameter parameter)
        {
            // Checked before use because IsNullable is read below for empty strings.
            if (parameter == null) throw new ArgumentNullException("parameter");
            EnsureType(value, typeof(string));
            parameter.DbType = DbType.String;
            // An empty string sent to a non-nullable parameter becomes the marker, so it is kept
            // apart from NULL in a NOT NULL column.
            if (value == null)
                parameter.Value = DBNull.Value;
            else if (((string)value).Length == 0 && !parameter.IsNullable)
                parameter.Value = EmptyStringMarker;
            else
                parameter.Value = value;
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
            // Reverses ValueToParameter: NULL gives null and the marker gives an empty string, so
            // a stored text equal to the marker also reads back empty.
            EnsureType(columnValue, typeof(string));
            if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
            else if (columnValue.Equals(EmptyStringMarker)) return string.Empty;
            else return columnValue;
        }
    }
}
