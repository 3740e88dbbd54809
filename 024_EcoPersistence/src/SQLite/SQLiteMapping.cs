/*
 * Converts between .NET values and SQLite column values for seven attribute types. Each class
 * gives the column type for DDL, writes a value or its string form into a command parameter, and
 * reads a column value back. Readers turn DBNull and null into null, and the Int32, single,
 * boolean and auto-increment readers accept the wider long or double the provider may return and
 * narrow it to the modeled type. The auto-increment mapping only reads, because its column is
 * filled by the database.
 */
using System;
using System.Data;
using Eco.Persistence;
using Eco.Persistence.Default;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;

namespace Eco.Persistence.SQLite {
    /// <summary>
    /// The mapping of the corresponding value type
    /// </summary>
    public sealed class Int32AsInteger: AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping {
        /// The System.Type of the returned value from the ColumnToValue().
        public Type ValueType() {
            return typeof(Int32);
        }

        /// The database type of the column.
        public string ColumnType(int length) {
            return "INTEGER";
        }

        public void ValueToParameter(object value, IDataParameter parameter) {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            this.EnsureType(value, typeof(Int32));
            parameter.DbType = DbType.Int32;
            // Null is sent as DBNull.Value, the ADO.NET marker for SQL NULL, and the DbType stays
            // Int32 even then.
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter) {
            // The string is parsed to an Int32 first and then goes through the same type check and
            // null handling as a typed value.
            ValueToParameter(MappingUtils.ConvertStringToInt32(value),parameter);
        }

        public override object ColumnToValue(object columnValue) {
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            // INTEGER columns come back as long, and the cast narrows the value. In an unchecked
            // context only the low 32 bits survive, so 4294967297 reads as 1.
            if (columnValue is long)
                return (int)(long)columnValue;
            EnsureType(columnValue, typeof(Int32));
            return columnValue;
        }
   
    }

    /// <summary>
    /// The mapping of the corresponding value type
    /// </summary>
    public sealed class Int64AsInteger: AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping {
        /// The System.Type of the returned value from the ColumnToValue().
        public Type ValueType() {
            return typeof(Int64);
        }

        /// The database type of the column.
        public string ColumnType(int length) {
            return "INTEGER";
        }

        public void ValueToParameter(object value, IDataParameter parameter) {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            this.EnsureType(value, typeof(Int64));
            parameter.DbType = DbType.Int64;
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToInt64(value),parameter);
        }

        public override object ColumnToValue(object columnValue) {
            this.EnsureType(columnValue, typeof(Int64));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            // A long from the INTEGER column already matches the modeled Int64, so it is returned
            // without conversion.
            return columnValue;
        }
    }

    /// <summary>
    /// The mapping of the corresponding value type
    /// </summary>
    public sealed class SingleAsFloat: AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping {
        /// The System.Type of the returned value from the ColumnToValue().
        public Type ValueType() {
            return typeof(float);
        }

        /// The database type of the column.
        public string ColumnType(int length) {
            return "FLOAT";
        }

        public void ValueToParameter(object value, IDataParameter parameter) {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            this.EnsureType(value, typeof(float));
            // The parameter is declared Double while the value stays a float; SQLite stores FLOAT
            // columns as 8-byte reals.
            parameter.DbType = DbType.Double;
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToSingle(value),parameter);
        }

        public override object ColumnToValue(object columnValue) {
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            // Reals come back as double and are narrowed to float, so a stored 0.1 returns the
            // nearest float, about 0.100000001.
            if (columnValue is double)
                return (float)(double)columnValue;
            EnsureType(columnValue, typeof(float));
            return columnValue;
        }
   }

    /// <summary>
    /// The mapping of the corresponding value type
    /// </summary>
    public sealed class BooleanAsInteger : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, INonBooleanBooleanMapping {
        /// The System.Type of the returned value from the ColumnToValue().
        public Type ValueType() {
            return typeof(Boolean);
        }

        /// The database type of the column.
        public string ColumnType(int length) {
            return "INTEGER";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
            // A blank modeled default becomes 0, that is false, and any other text is used
            // verbatim.
            if (modeledValue == null || modeledValue.Length == 0)
                return "0";
            return modeledValue;
        }

        public void ValueToParameter(object value, IDataParameter parameter) {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            this.EnsureType(value, typeof(Boolean));
            parameter.DbType = DbType.Int32;
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                if ((bool)value == true)
                parameter.Value = 1;
            else
                parameter.Value = 0;
        }

        public void StringToParameter(string value, IDataParameter parameter) {
            ValueToParameter(MappingUtils.ConvertStringToBoolean(value),parameter);
        }

        public override object ColumnToValue(object columnValue) {
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            int trueOrFalse = 0;
            // Any nonzero integer reads as true, so a stored 2 or -1 gives true and only 0 gives
            // false. A long is narrowed to int first, so 4294967296 becomes 0 and reads as false.
            if (columnValue is long)
                trueOrFalse = (int)(long)columnValue;
            else {
                EnsureType(columnValue, typeof(int));
                trueOrFalse = (int)columnValue;
            }
            return trueOrFalse != 0;  //convert 0 or not 0 to boolean
        }

        public string TrueString {
            get {
                return "1";
            }
        }
    }
    /// <summary>
    /// The mapping of the corresponding value type
    /// </summary>
    public sealed class ByteArrayAsBLOB : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping {

        /// The System.Type of the returned value from the ColumnToValue().
        public Type ValueType() {
            return typeof(byte[]);
        }

        /// The database type of the column.
        public string ColumnType(int length) {
            return "BLOB";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
            return modeledValue;
        } //no default BLOB values

        public void ValueToParameter(object value, IDataParameter parameter) {
            this.EnsureType(value, typeof(byte[]));
            //parameter.DbType, binary autmatically
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter) {
            // Byte arrays have no string form here, so every call throws whatever the input.
            throw new InvalidOperationException(Eco.Persistence.PersistenceStringRes.sCannotConvertImageToString);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof(byte[]));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            return columnValue;
        }
        /// Compares two values
        public override bool IsEqual(object value, object columnValue) {
            // The column value is first normalized by ColumnToValue, so DBNull compares like null,
            // and the pair is then handed to MappingUtils.ByteArraysAreEqual instead of the base
            // comparison.
            return MappingUtils.ByteArraysAreEqual(value,ColumnToValue(columnValue));
        }

    }

    /// <summary>
    /// The mapping of the corresponding value type
    /// </summary>
    public sealed class StringAsText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping {
        /// The System.Type of the returned value from the ColumnToValue().
        public Type ValueType() {
            return typeof(string);
        }

        /// The database type of the column.
        public string ColumnType(int length) {
            // SQLite does not enforce a declared TEXT length, so the length argument is ignored.
            return "TEXT";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
            return modeledValue;
        }

        public void ValueToParameter(object value, IDataParameter parameter) {
            this.EnsureType(value, typeof(string));
            // No DbType is assigned, so the provider infers it from the string, and null becomes
            // DBNull.Value.
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
        }

        public void StringToParameter(string value, IDataParameter parameter) {
            // Strings need no parsing, so this reuses ValueToParameter directly.
            ValueToParameter(value, parameter);
        }

        public override object ColumnToValue(object columnValue) {
            EnsureType(columnValue, typeof(string));
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            return columnValue;
        }
    }

    /// <summary>
    /// The autoinc mapping from <see cref="AutoIncValue"/> to an Int32 in the database.
    /// </summary>
    public sealed class Int32AsAutoInc : AbstractNumericSingleColumnAttribute, IAutoIncAttributemapping, ISingleColumnAttributemapping {
        /// The System.Type of the returned value from the ColumnToValue().
        public Type ValueType() {
            return typeof(Int32);
        }

        /// <summary>
        /// No default value is offered, because the database assigns the value on insert.
        /// </summary>
        public override string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig) {
            return String.Empty; 
        } //no default autoinc values

        /// The database type of the column.
        public string ColumnType(int length) {
            // An INTEGER PRIMARY KEY AUTOINCREMENT column makes SQLite assign an increasing rowid
            // on insert, so this column is also the table's primary key.
            return "INTEGER PRIMARY KEY AUTOINCREMENT";
        }

        public void ValueToParameter(object value, IDataParameter parameter) {
            // Values are never written through parameters for this column, so both writers always
            // throw. Reading back goes through ColumnToValue, which narrows long to int the same
            // way Int32AsInteger does.
            throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncValueToParameter);
        }

        public void StringToParameter(string value, IDataParameter parameter) {
            throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncStringToParameter);
        }

        public override object ColumnToValue(object columnValue) {
            if (DBNull.Value.Equals(columnValue) || columnValue == null)
                return null;
            if (columnValue is long)
                return (int)(long)columnValue;
            EnsureType(columnValue, typeof(Int32));
            return columnValue;
        }

        public void MakeColumnAutoInc(string tableName, string columnName, IDatabase database) {
        }
    }
}
