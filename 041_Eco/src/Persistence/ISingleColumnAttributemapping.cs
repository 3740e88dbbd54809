/*
 * Maps one attribute to one column. It supplies the column name and type and a default database
 * value. It moves values or strings into parameters and reads column values back. It also compares
 * a value with a column value and reports the value's .NET type.
 */
using System;
using System.Data;
using Eco.Persistence.Configuration;

namespace Eco.Persistence {
    public interface ISingleColumnAttributemapping {
        string ColumnName(string name);
        string ColumnType(int length);
        string DefaultDbValue(string modeledValue,SqlDatabaseConfig sqlDatabaseConfig);
        void ValueToParameter(object value, IDataParameter parameter);
        void StringToParameter(string value, IDataParameter parameter);
        object ColumnToValue(object columnValue);
        bool IsEqual(object value, object columnValue);
        Type ValueType();
    }
}
