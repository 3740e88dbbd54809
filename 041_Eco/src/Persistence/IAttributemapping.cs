using System;
using System.Data;
using Eco.Persistence.Configuration;

namespace Eco.Persistence {
    /// <summary>
    /// Maps one attribute to several columns (see ISingleColumnAttributemapping for one column).
    /// The arrays of names, types, default values, column values and parameters have one entry
    /// per column, in the same order.
    /// </summary>
    public interface IAttributemapping {
        string[] ColumnNames(string name);
        string[] ColumnTypes(int length);
        string[] DefaultDbValues(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig);
        void ValueToParameters(object value, IDataParameter[] parameters);
        object ColumnsToValue(object[] columnValues);
        /// <summary>
        /// Compares a model value with the raw column values without first converting them.
        /// </summary>
        bool IsEqual(object value, object[] columnValues);
    }
}
