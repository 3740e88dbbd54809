using System;
using System.Data;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Persistence.Configuration;
using Eco.Support;

namespace Eco.Persistence.Default;

/// <summary>
/// Specifies int32 to be mapped as a Database integer field. This is the default mapping for int32 datatype, so specifying this is unnecessary except when overriding a previous specification. 
/// </summary>
public sealed class Int32AsInteger : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(Int32);
    }

    public String ColumnType(Int32 length)
    {
        return "INTEGER";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(Int32));
        parameter.DbType = DbType.Int32;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToInt32(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        // Providers may return the column as another integral type such as Int64 or decimal; it is
        // narrowed first, and Convert.ToInt32 throws OverflowException when the value does not
        // fit.
        if (columnValue != null && !(columnValue is DBNull) && !(columnValue is Int32))
            columnValue = Convert.ToInt32(columnValue);
        EnsureType(columnValue, typeof(Int32));
        // DBNull skips the conversion above and is returned as null here.
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return columnValue;
    }
    #endregion
}

/// <summary>
/// Specifies UInt32 to be mapped as a 18 length decimal field in creation case. This enables maximum compability with unsigned MSSQL Db. UInt32 data put in a specified attribute is 
/// however can be accessed as UInt32 from the model without any loss of precision.
/// </summary>
public sealed class UInt32AsLongInteger : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(UInt32);
    }
    public String ColumnType(Int32 length)
    {
        return "NUMERIC(18,0)";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(UInt32));
        // The UInt32 is stored in an Int64-typed parameter; every UInt32 fits in the 18-digit
        // column.
        parameter.DbType = DbType.Int64;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        // Text is parsed as Int64, so negatives and values above UInt32.MaxValue pass the parse
        // and are rejected only by the type check in ValueToParameter.
        ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return ConvertFromConverter(columnValue, typeof(UInt32));
    }

    #endregion
}

/// <summary>
/// Specifies UInt16 to be mapped as a 18 length decimal field in creation case. This enables maximum compability with unsigned MSSQL Db. The int data specified in a 
/// bigint data element is however always exactly the same when accessed from the model or DB as long as it fits in a UInt16. 
/// </summary>
public sealed class UInt16AsLongInteger : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
{

    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(UInt16);
    }
    public String ColumnType(Int32 length)
    {
        return "NUMERIC(18,0)";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(UInt16));
        // Every UInt16 value fits into an Int32 parameter.
        parameter.DbType = DbType.Int32;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        // The text is parsed as Int32 and narrowed to UInt16, which throws when the value is out
        // of range.
        Object parsed = MappingUtils.ConvertStringToInt32(value);
        ValueToParameter(parsed == null ? null : Convert.ToUInt16(parsed), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return ConvertFromConverter(columnValue, typeof(UInt16));
    }

    #endregion
}

/// <summary>
/// Specifies Decimal to be mapped as a typemaximum Decimal field in DB.
/// </summary>
public class DecimalAsDecimal : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping, INumericAttributeMapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(decimal);
    }
    public virtual String ColumnType(Int32 length)
    {
        // Precision is capped at 38 and scale fixed at 2, e.g. length 50 gives DECIMAL(38,2) and
        // length 10 gives DECIMAL(10,2).
        return String.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},2)", Math.Min(length, 38));
    }

    public String ColumnType(int precision, int scale)
    {
        // Only precision is capped; scale is passed through unchecked, so a scale above the capped
        // precision yields an invalid type.
        return String.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},{1})", Math.Min(precision, 38), scale);
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(Decimal));
        parameter.DbType = DbType.Decimal;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToDecimal(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        EnsureType(columnValue, typeof(Decimal));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return columnValue;
    }
    #endregion
}


/// <summary>
/// Specifies Int64 to be mapped as a 18 length decimal field in creation case. This enables maximum compability with unsigned MSSQL Db. The int data specified in a 
/// bigint data element is however always exactly the same when accessed from the model or DB as long as it fits in 18 digits. 
/// </summary>
public sealed class Int64AsLongInteger : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(Int64);
    }
    public String ColumnType(Int32 length)
    {
        // Values beyond 18 digits, near Int64.MaxValue, do not fit this column.
        return "NUMERIC(18,0)";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(Int64));
        parameter.DbType = DbType.Int64;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        EnsureType(columnValue, typeof(Int64));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return columnValue;
    }
    #endregion
}

/// <summary>
/// To be used in Creation-case at runtime, specifies UInt64 to be mapped with an trivial NUMERIC(18,0) field.
/// </summary>
public sealed class UInt64AsDecimal : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
{

    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(UInt64);
    }
    public String ColumnType(Int32 length)
    {
        // NUMERIC(18,0) holds at most 18 digits, while UInt64.MaxValue has 20, so the largest
        // values do not fit.
        return "NUMERIC(18,0)";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(UInt64));
        parameter.DbType = DbType.Decimal;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        // The text is parsed as a decimal, and ValueToParameter then requires a boxed UInt64, so
        // the type check decides whether this call succeeds.
        ValueToParameter(MappingUtils.ConvertStringToDecimal(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return ConvertFromConverter(columnValue, typeof(UInt64));
    }

    #endregion
}

/// <summary>
/// Specifies Boolean to be mapped as a integer field where 0 is false, not 0 is true.
/// </summary>
public class BooleanAsInteger : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, INonBooleanBooleanMapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(Boolean);
    }
    public virtual String ColumnType(Int32 length)
    {
        return "INTEGER";
    }

    public String DefaultDbValue(String modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
        if (modeledValue == null || modeledValue.Length == 0)
            return "0";
        else
            return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(Boolean));
        parameter.DbType = DbType.Int32;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            if ((Boolean)value)
            parameter.Value = 1;
        else
            parameter.Value = 0;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToBoolean(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        // The column must arrive as Int32 exactly; a provider returning another integral type
        // fails here.
        EnsureType(columnValue, typeof(Int32));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            if ((Int32)columnValue == 0)
            return false;
        else
            return true;
    }

    public String TrueString
    {
        get
        {
            return "1";
        }
    }

    #endregion
}
/// <summary>
/// Specifies Boolean to be mapped as a character field where 'y' is true and anything else is false.
/// </summary>
public sealed class BooleanAsYNChar : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, INonBooleanBooleanMapping
{

    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(Boolean);
    }
    public String ColumnType(Int32 length)
    {
        return "CHAR(1)";
    }

    public String DefaultDbValue(String modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
        // The default is a quoted SQL literal, so it can be placed directly into DDL.
        if (modeledValue == null || modeledValue.Length == 0)
            return "'n'";
        else
            return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(Boolean));
        parameter.DbType = DbType.String;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            if ((Boolean)value)
            parameter.Value = "y";
        else
            parameter.Value = "n";
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToBoolean(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        EnsureType(columnValue, typeof(String));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return !Support.EcoSupport.CaseIndependentEqual(columnValue.ToString(), "N");
    }

    public string TrueString
    {
        get
        {
            return "y";
        }
    }

    #endregion
}

/// <summary>
/// Specifies Int16 to be mapped as a smallint type.
/// </summary>
public sealed class Int16AsSmallint : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
{

    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(Int16);
    }
    public String ColumnType(Int32 length)
    {
        return "SMALLINT";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(Int16));
        parameter.DbType = DbType.Int16;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToInt16(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        EnsureType(columnValue, typeof(Int16));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return columnValue;
    }
    #endregion
}
/// <summary>
/// Specifies Byte to be mapped as a smallint type. From the model a byte specified in a smallint field is always between 0 and 255
/// </summary>
public sealed class ByteAsSmallInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(Byte);
    }
    public String ColumnType(Int32 length)
    {
        return "SMALLINT";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(Byte));
        parameter.DbType = DbType.Int16;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = (Int16)(Byte)value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToByte(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        EnsureType(columnValue, typeof(Int16));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return (Byte)(Int16)columnValue;
    }

    #endregion
}
/// <summary>
/// Specifies SByte to be mapped as a smallint type. 
/// </summary>
public sealed class SByteAsSmallInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping
{

    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(SByte);
    }
    public String ColumnType(Int32 length)
    {
        return "SMALLINT";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(SByte));
        parameter.DbType = DbType.Int16;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = (Int16)(SByte)value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        // Text is parsed as Int16 and narrowed to SByte, which throws when the value is out of
        // range.
        Object parsed = MappingUtils.ConvertStringToInt16(value);
        ValueToParameter(parsed == null ? null : Convert.ToSByte(parsed), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        EnsureType(columnValue, typeof(Int16));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return (SByte)(Int16)columnValue;
    }
    #endregion
}

/// <summary>
/// Specifies Double to be mapped as a DOUBLE PRECISION type. 
/// </summary>
public sealed class DoubleAsDouble : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(Double);
    }
    public String ColumnType(Int32 length)
    {
        return "DOUBLE PRECISION";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(Double));
        parameter.DbType = DbType.Double;
        // NaN and infinities have no SQL representation, so they are written as NULL and read back
        // as null, not as the original value.
        if ((value == null) || Double.IsNaN((Double)value) || Double.IsInfinity((Double)value))
            parameter.Value = DBNull.Value;
        else
            parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToDouble(value), parameter);
    }


    public override Object ColumnToValue(Object columnValue)
    {
        EnsureType(columnValue, typeof(Double));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return columnValue;
    }

    #endregion
}

/// <summary>
/// Specifies Single to be mapped as a FLOAT type. Please note that this occupies exactly the same space in a DB as a DOUBLE, so it does not give any space savings, and is only there for completeness.
/// </summary>
public sealed class SingleAsSingle : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(Single);
    }
    public String ColumnType(Int32 length)
    {
        return "FLOAT";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(Single));
        parameter.DbType = DbType.Double;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        EnsureType(columnValue, typeof(Single));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return columnValue;
    }
    #endregion
}

/// <summary>
/// Specifies Double to be mapped as a NUMERIC(38,8) type.
/// </summary>
public class DoubleAsNumeric : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(Double);
    }

    public String ColumnType(Int32 length)
    {
        return "NUMERIC(38,8)";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(Double));
        parameter.DbType = DbType.Decimal;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
        {
            // The value stays a double although DbType is Decimal, so the provider does the
            // conversion.
            parameter.Value = value;
        }
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToDouble(value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        // NUMERIC columns come back as decimal and are turned into double before the type check;
        // the value then carries at most the 8 decimals of the column.
        if (columnValue != null && columnValue is decimal)
        {
            columnValue = Convert.ToDouble((decimal)columnValue);
        }
        EnsureType(columnValue, typeof(Double));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return columnValue;
    }

    #endregion
}

/// <summary>
/// Specifies DateTime to be mapped as a TIMESTAMP columntype. Please note that SqlServer truncates timestamp to milliseconds, so do not depend on this for 100 nanosecond precision. Use string conversion for exact timestamp behaviour.
/// </summary>
public abstract class GenericDateTimeMapper : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(DateTime);
    }

    public abstract String ColumnType(Int32 length);

    public String DefaultDbValue(String modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
        if (sqlDatabaseConfig == null)
            throw new ArgumentNullException("sqlDatabaseConfig");

        // An empty modeled default is replaced by the configured default date only when a format
        // is configured; otherwise the empty value is returned as it is.
        if ((modeledValue == null || modeledValue.Length == 0) && (sqlDatabaseConfig.DateTimeFormat != null) && (sqlDatabaseConfig.DateTimeFormat.Length > 0))
            return sqlDatabaseConfig.DefaultDateTime.ToString(sqlDatabaseConfig.DateTimeFormat);
        else
            return modeledValue;
    }

    public virtual void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(DateTime));
        parameter.DbType = DbType.DateTime;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            parameter.Value = value;
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToDateTime(value), parameter);
    }


    public override Object ColumnToValue(Object columnValue)
    {
        EnsureType(columnValue, typeof(DateTime));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
            return columnValue;
    }

    public override bool IsEqual(object value, object columnValue)
    {
        // Compares after the column is turned back into a model value, so the date rules in
        // DateTimeIsEqual apply to the converted value.
        return MappingUtils.DateTimeIsEqual(value, ColumnToValue(columnValue));
    }
    #endregion
}
/// <summary>
/// Specifies DateTime to be mapped as a TIMESTAMP field.  Please note that SqlServer truncates timestamp to milliseconds, so do not depend on this for 100 nanosecond precision. Use string conversion for exact timestamp behaviour.
/// </summary>
public class DateTimeAsTimeStamp : GenericDateTimeMapper, IDefaultReverseMapping
{
    public override String ColumnType(Int32 length)
    {
        return "TIMESTAMP";
    }
}
/// <summary>
/// Specifies DateTime to be mapped as a DATETIME2 field.  Please note that DateTime2 mapping has 100 nanosecond precision.
/// </summary>
public class DateTimeAsDateTime2 : GenericDateTimeMapper, IDefaultReverseMapping
{
    public override String ColumnType(Int32 length)
    {
        return "DATETIME2";
    }
}
/// <summary>
/// Specifies DateTime to be mapped as a DATETIME field. Note that this has a maximum precision of +/- 3 milliseconds 
/// </summary>
public class DateTimeAsDateTime : GenericDateTimeMapper, IDefaultReverseMapping
{
    public override String ColumnType(Int32 length)
    {
        return "DATETIME";
    }
}
/// <summary>
/// Specifies TimeSpan to be mapped as a date/time field holding the span added to 1900-01-01.
/// </summary>
public abstract class GenericTimeSpanMapper : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
{
    #region ISingleColumnAttributemapping Members

    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return typeof(TimeSpan);
    }



    public abstract String ColumnType(Int32 length);

    public String DefaultDbValue(String modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
        return modeledValue;
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        if (parameter == null)
            throw new ArgumentNullException("parameter");
        EnsureType(value, typeof(TimeSpan));
        parameter.DbType = DbType.DateTime;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
        {
            TimeSpan ts = ((TimeSpan)value);
            // Stores the span as an offset from 1900-01-01, e.g. 1.02:00:00 is written as
            // 1900-01-02 02:00. A negative span gives a date before 1900, which some column types
            // reject.
            parameter.Value = ZeroDateTime + ts;
        }
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        ValueToParameter(MappingUtils.ConvertStringToTimespan(value), parameter);
    }

    /// <summary>
    /// Both directions must use this same base date or values read back would be shifted.
    /// </summary>
    private DateTime ZeroDateTime = new DateTime(1900, 1, 1, 0, 0, 0);
    public override Object ColumnToValue(Object columnValue)
    {
        EnsureType(columnValue, typeof(DateTime));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
        {
            DateTime ts = ((DateTime)columnValue);
            // Reverses the offset, so any stored date is read back as its distance from
            // 1900-01-01.
            return ts - ZeroDateTime;
        }
    }

    public override bool IsEqual(object value, object columnValue)
    {
        // Compares through the same 1900-01-01 conversion used for reading.
        return MappingUtils.TimeSpanIsEqual(value, ColumnToValue(columnValue));
    }
    #endregion
}
/// <summary>
/// Specifies TimeSpan to be mapped as a TIMESTAMP field.  Please note that SqlServer truncates timestamp to milliseconds, so do not depend on this for 100 nanosecond precision. Use string conversion for exact timestamp behaviour.
/// </summary>
public class TimeSpanAsTimeStamp : GenericTimeSpanMapper
{
    public override String ColumnType(Int32 length)
    {
        return "TIMESTAMP";
    }
}
/// <summary>
/// Specifies TimeSpan to be mapped as a DATETIME field.  Please note that SqlServer truncates timestamp to milliseconds, so do not depend on this for 100 nanosecond precision. Use string conversion for exact timestamp behaviour.
/// </summary>
public class TimeSpanAsDateTime : GenericTimeSpanMapper
{
    public override String ColumnType(Int32 length)
    {
        return "DATETIME";
    }
}
/// <summary>
/// Specifies DateTime to be mapped as a SMALLDATETIME field. Note that this has a maximum precision of minutes, seconds and ms are truncated. Also beware 1900-01-01 is the minimum valid SmallDateTime value.
/// </summary>
public class DateTimeAsSmallDateTime : GenericDateTimeMapper, IDefaultReverseMapping
{
    public override String ColumnType(Int32 length)
    {
        return "SMALLDATETIME";
    }
}
/// <summary>
/// This attribute specifies that an enumerated value is to be persisted as an integer.
///Note that the expected type of any attribute to be mapped as a GenericEnumAsInt is an integer or any enumerated value.
///Please note that this type of persistence is only suitable for enumerated values that are never changed - even if reordered, 
///as that would lead to old values invalid in db. This type of persistence, however, is the most compact design, as all values can be packed in a small value
///</summary>
[Obsolete("Warning!!, use of GenericEnumAsInteger should only be used when the following are true: Each enumeration type is its own type - NEVER SHARED BY ATTRIBUTES, AND only has at most 255 enumerated values. All values can be numbered from 0 up - , each value is ABSOLUTELY FAIXED FOR EVER after the first check in to any repository. DO NOT use this if you cannot abide by all these rules. Use GenericEnumAsString instead as it is totally safe and offers much more flexibility in enumerated value handling")]
public class GenericEnumAsInteger : AbstractNumericSingleColumnAttribute, IGenericSingleColumnAttributemapping, ISingleColumnAttributemapping
{
    #region IGenericSingleColumnAttributemapping Members

    public String ColumnType(Int32 length)
    {
        return "INTEGER";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        parameter.DbType = DbType.Int32;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
            if (value is DynamicEnumString)
        {
            Int32 i = ((DynamicEnumString)value).ToInt;
            // -1 from DynamicEnumString is written as NULL.
            if (i == -1)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = i;
        }
        else
            parameter.Value = convertToInt32(value);
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        throw new NotSupportedException(PersistenceStringRes.UnsupportedStringToParameterCall);
    }
    public void StringToParameter(String value, IDataParameter parameter, Type expectedType)
    {
        if (!expectedType.IsEnum)
            throw new ArgumentException(PersistenceStringRes.EnumExpected, "expectedType");
        if (String.IsNullOrEmpty(value))
            ValueToParameter(null, parameter);
        else
            ValueToParameter(Enum.Parse(expectedType, value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        throw new NotSupportedException(PersistenceStringRes.UnsupportedColumnToValueCall);
    }

    private Object convertToInt32(Object value)
    {
        // A long is narrowed with an unchecked cast, so values outside the Int32 range wrap
        // without an error; other types go through Convert.ToInt32, which throws on overflow.
        if (value is long)
            return (Int32)(Int64)value;
        else
            return Convert.ToInt32(value);
    }
    public Object ColumnToValue(Object columnValue, Type expectedType)
    {
        Type t = expectedType;
        // Nullable<TEnum> is unwrapped so its underlying enum type is used.
        if (TypeSupport.IsNullable(t))
            t = t.GetGenericArguments()[0];
        if (!t.IsEnum)
            throw new ArgumentException(PersistenceStringRes.EnumExpected, "expectedType");
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else
        {
            columnValue = convertToInt32(columnValue);
            EnsureType(columnValue, typeof(Int32));
            // Enum.ToObject accepts any integer, so stored numbers with no matching member still
            // give an enum value.
            return Enum.ToObject(t, columnValue);
        }
    }

    public override bool IsEqual(object value, object columnValue)
    {
        if (value == null)
            return columnValue == null;
        if (columnValue == null)
            return false;
        // The column value is normalized to Int32 so numeric columns of any width compare by
        // value.
        columnValue = convertToInt32(columnValue);
        if (value.GetType().IsEnum && columnValue is Int32)
            return convertToInt32(value).Equals(columnValue);
        else
            if (value is DynamicEnumString && columnValue is Int32)
            return ((DynamicEnumString)value).ToInt.Equals(columnValue);
        else
            return false;
    }
    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        // Null marks the value type as open: callers pass the expected enum type to the overloads
        // taking a Type.
        return null;
    }
    #endregion
}


/// <summary>
/// This attribute specifies that an enumerated value is to be persisted as an nvarchar.
///Note that the expected type of any attribute to be mapped as a GenericEnumAsNVarChar is an enumerated value.
/// </summary>
/// <remarks>Warning!! use of GenericEnumAsYNChar should only be used when the following are true: Each enumeration type is its own type - NEVER SHARED BY ATTRIBUTES, AND only has at most 255 enumerated values. All values can be numbered from 0 up, and no gaps. Do not use this if you cannot abide by all these rules.Note that only enumerated types starting from 0 and WITHOUT GAPS can be persisted using this attribute.</remarks>
[Obsolete("Warning!! use of GenericEnumAsYNChar should only be used when the following are true: Each enumeration type is its own type - NEVER SHARED BY ATTRIBUTES, AND only has at most 255 enumerated values. All values can be numbered from 0 up, and no gaps. Do not use this if you cannot abide by all these rules.Note that only enumerated types starting from 0 and WITHOUT GAPS can be persisted using this attribute.")]
public class GenericEnumAsNVarChar : GenericEnumAsVarChar
{
    public override String ColumnType(Int32 length)
    {
        // A length of zero or less gives an NVARCHAR with no explicit size.
        if (length > 0)
            return String.Format(CultureInfo.InvariantCulture, "NVARCHAR({0:d})", length);
        else
            return "NVARCHAR";
    }
}

/// <summary>
/// This attribute specifies that an enumerated value is to be persisted as a varchar. Any mapping of any database string type should work ok with this mapping
/// Note that the expected type of any attribute to be mapped as a YNChar is an enumerated value.
/// </summary>
/// <remarks>Warning!! use of GenericEnumAsYNChar should only be used when the following are true: Each enumeration type is its own type - NEVER SHARED BY ATTRIBUTES, AND only has at most 255 enumerated values. All values can be numbered from 0 up broken by spaces and other symbols. Do not use this if you cannot abide by all these rules.Note that only enumerated types starting from 0 and WITHOUT GAPS can be persisted using this attribute.</remarks>
public class GenericEnumAsVarChar : AbstractStringSingleColumnAttribute, IGenericSingleColumnAttributemapping, ISingleColumnAttributemapping
{
    #region IGenericSingleColumnAttributemapping Members

    public virtual String ColumnType(Int32 length)
    {
        if (length > 0)
            return String.Format(CultureInfo.InvariantCulture, "VARCHAR({0:d})", length);
        else
            return "VARCHAR";
    }

    public void ValueToParameter(Object value, IDataParameter parameter)
    {
        parameter.DbType = DbType.String;
        if (value == null)
            parameter.Value = DBNull.Value;
        else
        {
            String s = value.ToString();
            // An enum whose text is empty is written as NULL.
            if (s == "") //pick up value related errors early to protect atabase from this specific mistake
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value.ToString();
        }
    }

    public void StringToParameter(String value, IDataParameter parameter)
    {
        throw new NotSupportedException(PersistenceStringRes.UnsupportedStringToParameterCall);
    }

    public void StringToParameter(String value, IDataParameter parameter, Type expectedType)
    {
        if (!expectedType.IsEnum)
            throw new ArgumentException(PersistenceStringRes.EnumExpected, "expectedType");
        if (value == null || value.Length == 0)
            ValueToParameter(null, parameter);
        else
            ValueToParameter(Enum.Parse(expectedType, value), parameter);
    }

    public override Object ColumnToValue(Object columnValue)
    {
        throw new NotSupportedException(PersistenceStringRes.UnsupportedColumnToValueCall);
    }

    public Object ColumnToValue(Object columnValue, Type expectedType)
    {
        Type t = expectedType;
        if (TypeSupport.IsNullable(t))
            t = t.GetGenericArguments()[0];
        // Besides enums, DynamicEnumString is accepted here, unlike StringToParameter which only
        // takes real enums.
        if (!t.IsEnum && !(t == typeof(DynamicEnumString)))
            throw new ArgumentException(PersistenceStringRes.EnumExpected, "expectedType");
        EnsureType(columnValue, typeof(String));
        if (DBNull.Value.Equals(columnValue) || columnValue == null)
            return null;
        else if (t.IsEnum)
            return Enum.Parse(t, (String)columnValue);
        else
            return new DynamicEnumString((String)columnValue);
    }

    public override bool IsEqual(object value, object columnValue)
    {
        if (value == null)
            return columnValue == null;
        if (columnValue == null)
            return false;
        // Text comparison is ordinal and case sensitive.
        if (value.GetType().IsEnum && columnValue is string)
            return value.ToString().Equals(columnValue);
        else
            if (value is DynamicEnumString && columnValue is String)
            return value.ToString().Equals(columnValue);
        else
            return false;
    }
    /// <summary>
    /// The accepted type from the model side.
    /// </summary>
    public Type ValueType()
    {
        return null;
    }
    #endregion
}

/// <summary>
/// This attribute specifies that timestamps should be persisted as two int32 mapped columns attribute_days and attribute_ms. Use this mapping only if you cannot tolerate the rounding errors that are inherent for all sql dialects when persisting
/// dates and timestamps. Timestamps are exact to 100 nanoseconds, so accuracy when persisted is comprimised. Day turnover  also takes longer time on sql queries.
/// Use of this attribute should ONLY be used if you cannot tolerate inaccuracies in DB throughout the system, and you cannot use string conversion as well.
/// </summary>
[Obsolete("Warning timestamps only have day and 100 nanosecond resolution. TimeSpans that do not fit within this range cannot be persisted. Only use this specifies that timestamps should be persisted as two int32 mapped columns attribute_days and attribute_ms. Use this mapping only if you cannot tolerate the rounding errors that are inherent for all sql dialects when persisting dates and timestamps. Timestamps are exact to 100 nanoseconds, so accuracy when persisted is comprimised. Day turnover also takes longer time on sql queries. Use of this attribute should ONLY be used if you cannot tolerate inaccuracies in DB throughout the system, and you cannot use string conversion as well.")]
public class TimeStampAsTwoInt32 : IAttributemapping
{
    private Int32AsInteger intmapper = new Int32AsInteger();
    private void ThrowTypeError(Object value, Type t)
    {
        throw new InvalidFieldTypeException(
                            String.Format(CultureInfo.CurrentCulture,
                                   PersistenceStringRes.sInvalidType(GetType().ToString(), t.ToString(), value.ToString(), value.GetType().ToString())));
    }

    protected void EnsureType(Object value, Type t)
    {
        // The check is on the exact runtime type, so a boxed Int64 or a subclass counts as a
        // mismatch; DBNull and null always pass.
        if (value != DBNull.Value && value != null && value.GetType() != t)
            ThrowTypeError(value, t);
    }

    #region IAttributemapping Members

    /// <summary>
    /// The columnnames to use
    /// </summary>
    /// <param name="name">attributename to base the columnname on</param>
    /// <returns>an array of columnnames</returns>
    public String[] ColumnNames(String name)
    {
        return new String[] { name + "_days", name + "_ms" };
    }

    /// <summary>
    /// The columntype to use
    /// </summary>
    /// <param name="length">the suggested length</param>
    /// <returns>type</returns>
    public String[] ColumnTypes(Int32 length)
    {
        // Both columns use the plain integer type; the length is ignored there.
        return new String[] { intmapper.ColumnType(length), intmapper.ColumnType(length) };
    }

    public String[] DefaultDbValues(String modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
        String[] values = new String[2];
        if (!String.IsNullOrEmpty(modeledValue))
        {
            // The modeled default is parsed as a TimeSpan text and split into days and ms with the
            // same rounding used for parameters.
            TimeSpan val = TimeSpan.Parse(modeledValue);
            var dbvals = ValueToColumnValues(val);
            values[0] = dbvals[0].ToString();
            values[1] = dbvals[1].ToString();
        }
        else
        {
            // With no modeled default each column takes the plain integer default.
            values[0] = intmapper.DefaultDbValue(String.Empty, sqlDatabaseConfig);
            values[1] = intmapper.DefaultDbValue(String.Empty, sqlDatabaseConfig);
        }
        return values;
    }

    private Object ColumnValuesToValue(Object[] columnValues)
    {
        EnsureType(columnValues[0], typeof(Int32));
        EnsureType(columnValues[1], typeof(Int32));
        // Only the days column decides null; a null in the ms column alone with non-null days
        // would fail the Int32 cast below.
        if (DBNull.Value.Equals(columnValues[0]) || columnValues[0] == null)
            return null;
        Int32 days = (Int32)columnValues[0];
        Int32 milliseconds = (Int32)columnValues[1];
        // Rebuilds the span as whole days plus the stored millisecond remainder, e.g. days 2 and
        // ms 3600000 give 2.01:00:00; ticks finer than a millisecond were rounded away when
        // written.
        return TimeSpan.FromDays(days).Add(TimeSpan.FromMilliseconds(milliseconds));
    }

    private Object[] ValueToColumnValues(Object value)
    {
        var ret = new Object[2];
        // A null value leaves both slots null, and Int32AsInteger then writes DBNull into each
        // parameter.
        if (value != null)
        {
            var timevalue = (TimeSpan)value;
            ret[0] = timevalue.Days;
            // Strips the whole days so only the sub-day part remains, e.g. 2.01:00:00.4 leaves
            // 01:00:00.4, which becomes 3600000 ms after rounding. For a negative span Days is
            // negative too, so the remainder keeps the same sign.
            var remain = timevalue.Subtract(new TimeSpan(timevalue.Days, 0, 0, 0));
            double ms = remain.TotalMilliseconds;
            // Rounds to the nearest millisecond; the remainder is under one day (at most 86400000
            // ms), so it always fits an Int32.
            ret[1] = (Int32)Math.Round(ms);
        }
        return ret;
    }

    /// <summary>
    /// Convert from value to persistence parameters
    /// </summary>
    /// <param name="value">value to convert</param>
    /// <param name="parameters">parameters to supply</param>
    public void ValueToParameters(Object value, IDataParameter[] parameters)
    {
        EnsureType(value, typeof(TimeSpan));
        var columnValues = ValueToColumnValues(value);
        if (parameters[0] != null)
            intmapper.ValueToParameter(columnValues[0], parameters[0]);
        if (parameters[1] != null)
            intmapper.ValueToParameter(columnValues[1], parameters[1]);
    }

    /// <summary>
    /// Convert from persistence values to value
    /// </summary>
    /// <param name="columnValues">persistence values to convert</param>
    /// <returns>value</returns>
    public Object ColumnsToValue(Object[] columnValues)
    {
        EnsureType(columnValues[0], typeof(Int32));
        EnsureType(columnValues[1], typeof(Int32));
        if (DBNull.Value.Equals(columnValues[0]) || columnValues[0] == null)
            return null;
        else
            return ColumnValuesToValue(columnValues);
    }

    public bool IsEqual(Object value, object[] columnValues)
    {
        // Converts without the null check that ColumnsToValue does, so DBNull in the ms column of
        // a row with non-null days fails the cast; two nulls compare equal to a null value.
        Object v = ColumnValuesToValue(columnValues);
        return Equals(value, v);
    }
    #endregion
}
