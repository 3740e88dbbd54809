/*
 * Maps byte-array attributes to SQL Server IMAGE columns. It also supplies the helper that each of
 * these SqlClient mappers uses to set a provider-specific SqlDbType on a parameter. Writing sets
 * both the generic DbType and the provider type, then stores the value or DBNull. Reading turns
 * DBNull back into null.
 */
#region

using System;
using System.Data;
using System.Data.SqlServerCe;
using Eco.Persistence.Configuration;
using Eco.Persistence.Default;

#endregion

namespace Eco.Persistence.SqlServer.SqlClient
{
    public class SqlCeHelper
    {

        /// <summary>
        /// Only reached for parameters that are not SqlClient parameters. A SqlCeParameter gets the
        /// type; any other parameter class is left unchanged.
        /// </summary>
        private static void ConsiderSQLCESetSqlDbTypeOnParam(IDataParameter parameter, SqlDbType dbtype)
        {
            if (parameter is System.Data.SqlServerCe.SqlCeParameter)                
                ((SqlCeParameter)parameter).SqlDbType = dbtype;
        }

        /// <summary>
        /// SqlParameter is tested first, so a SqlClient parameter never reaches the Compact branch.
        /// </summary>
        public static void SetSqlDbTypeOnParam(IDataParameter parameter, SqlDbType dbtype)
        {
            if (parameter is System.Data.SqlClient.SqlParameter)
                ((System.Data.SqlClient.SqlParameter) parameter).SqlDbType = dbtype;
            else
                ConsiderSQLCESetSqlDbTypeOnParam(parameter, dbtype);
        }
    }

    /// <summary>
    ///   Maps a bytearray to a SQL Server Image (can be up to 2GB)
    /// </summary>
    public sealed class ByteArrayAsImage : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        #region ISingleColumnAttributemapping Members

        public Type ValueType()
        {
            return typeof(Byte[]);
        }

        public string ColumnType(int length)
        {
            return "IMAGE";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            parameter.DbType = DbType.Binary;
            SqlCeHelper.SetSqlDbTypeOnParam(parameter,SqlDbType.Image);
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        /// <summary>
        /// Always throws, because an IMAGE column has no string form to convert from.
        /// </summary>
        public void StringToParameter(string value, IDataParameter parameter)
        {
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
        /// The column value is normalized first, so DBNull and null both compare as null before
        /// MappingUtils compares the arrays.
        /// </summary>
        public override bool IsEqual(object value, object columnValue)
        {
            return MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
        }

        #endregion
    }
}
