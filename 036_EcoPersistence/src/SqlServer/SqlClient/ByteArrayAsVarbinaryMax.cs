/*
 * Maps byte-array attributes to SQL Server VARBINARY(MAX) columns. It mirrors ByteArrayAsImage
 * except for the column type and the VarBinary provider type set on parameters. Writes store the
 * value or DBNull, reads return null for DBNull, and string input is rejected.
 */
#region

using System;
using System.Data;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

#endregion

namespace Eco.Persistence.SqlServer.SqlClient
{
    /// <summary>
    ///   Maps a bytearray to a SQL Server VARBINARY(MAX) (can be up to 2GB)
    ///   NOTE: This requires a database server version of SQL Server 2005
    /// </summary>
    public sealed class ByteArrayAsVarbinaryMax : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        #region ISingleColumnAttributemapping Members

        public Type ValueType()
        {
            return typeof(Byte[]);
        }

        /// <summary>
        /// The requested length is ignored; the column is always unbounded.
        /// </summary>
        public string ColumnType(int length)
        {
            return "VARBINARY(MAX)";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            parameter.DbType = DbType.Binary;
            // The generic Binary type is set first. SqlCeHelper then narrows a SqlClient or
            // Compact parameter to VarBinary.
            SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.VarBinary);
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // Always throws, reusing the IMAGE message text from PersistenceStringRes.
            throw new InvalidOperationException(PersistenceStringRes.sCannotConvertImageToString);
        }

        public override object ColumnToValue(object columnValue)
        {
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
            {
                return null;
            }
            return columnValue;
        }

        /// <summary>
        /// Equality uses the normalized column value, so a null attribute matches a DBNull column.
        /// </summary>
        public override bool IsEqual(object value, object columnValue)
        {
            return MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
        }

        #endregion
    }
}
