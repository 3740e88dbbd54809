/*
 * Maps string attributes to non-Unicode TEXT columns and supplies a sortable expression for them.
 * Values pass through with the Text provider type, and DBNull stands for null. Ordering wraps the
 * column in a cast, because SQL Server cannot sort TEXT directly.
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
    ///   Maps a string to the ASCII SqlServer Large Text type TEXT
    /// </summary>
    public sealed class StringAsText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping,
                                       IDefaultReverseMapping, ICustomOrderByMapping
    {
        #region ISingleColumnAttributemapping Members

        public Type ValueType()
        {
            return typeof(String);
        }

        public string ColumnType(int length)
        {
            // Length is ignored; TEXT has no declared size.
            return "TEXT";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            EnsureType(value, typeof(String));
            SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.Text);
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
            EnsureType(columnValue, typeof (String));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
            {
                return null;
            }
            return columnValue;
        }

        #endregion

        #region ICustomOrderByMapping Members

        /// <summary>
        /// SQL Server rejects TEXT columns in ORDER BY, so the column is cast instead. For example,
        /// the column t.Notes becomes CAST(t.Notes as NVARCHAR(4000)). Only the first 4000
        /// characters then decide the order.
        /// </summary>
        public string GetOrderableColumn(string column)
        {
            return string.Format("CAST({0} as NVARCHAR(4000))", column);
        }

        #endregion
    }
}
