/*
 * Maps string attributes to Unicode NTEXT columns. Writing checks the value's type, sets the NText
 * provider type and stores the string or DBNull. Reading checks the type and turns DBNull into
 * null.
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
    ///   Maps a string to the UniCode SqlServer Type NText
    /// </summary>
    public sealed class StringAsNText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping,
                                        IDefaultReverseMapping
    {
        #region ISingleColumnAttributemapping Members

        public Type ValueType()
        {
            return typeof(String);
        }

        public string ColumnType(int length)
        {
            // Length is ignored; NTEXT has no declared size.
            return "NTEXT";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            // Unlike the byte-array mappers, this sets no generic DbType, only the
            // provider-specific type.
            EnsureType(value, typeof(String));
            SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.NText);
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // String input needs no conversion, so it takes the same path as a typed value.
            ValueToParameter(value, parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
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
