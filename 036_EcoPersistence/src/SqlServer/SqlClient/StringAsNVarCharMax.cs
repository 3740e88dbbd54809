/*
 * Maps string attributes to unbounded NVARCHAR(MAX) columns. It matches StringAsNVarChar510 apart
 * from the column type. Parameters get the NVarChar provider type, null becomes DBNull on write,
 * and DBNull becomes null on read.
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
    ///   Maps a string to a SQL Server NVARCHAR(MAX) (can be up to 2GB)
    /// </summary>
    public sealed class StringAsNVarCharMax : AbstractSingleColumnAttribute, ISingleColumnAttributemapping,
                                              IDefaultReverseMapping
    {
        #region ISingleColumnAttributemapping Members

        public Type ValueType()
        {
            return typeof(String);
        }

        public string ColumnType(int length)
        {
            // The length argument is ignored; MAX is used for every model length.
            return "NVARCHAR(MAX)";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            EnsureType(value, typeof(String));
            // The provider type is plain NVarChar, and no parameter size is set. The MAX size
            // comes only from the column definition.
            SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.NVarChar);
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            ValueToParameter(value, parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            // The type check runs on the raw column value, before the DBNull test.
            EnsureType(columnValue, typeof(String));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
            {
                return null;
            }
            return columnValue;
        }

        #endregion
    }
}
