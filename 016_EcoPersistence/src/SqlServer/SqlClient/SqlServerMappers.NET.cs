/*
 * Holds the SQL Server attribute mappers that turn model values into command parameters and column
 * values back into model values. Each mapper is bound to one column type: IMAGE, VARBINARY(MAX),
 * TEXT, NVARCHAR(510), NVARCHAR(MAX) or NTEXT. When writing, every mapper turns null into
 * DBNull.Value; when reading, DBNull or null becomes null. The provider-specific SqlDbType is set
 * through SqlCeHelper, so both SqlClient and SQL Server Compact parameters carry the column's
 * type. Every ColumnType here ignores its length argument, and every DefaultDbValue returns the
 * modeled default unchanged.
 */
using System;
using System.Data;
using Eco.Persistence.Default;
using Eco.Persistence.Configuration;
using Microsoft.Data.SqlClient;

namespace Eco.Persistence.SqlServer.SqlClient
{
  /// <summary>
  /// Lets a mapper set SqlDbType on a parameter without knowing which provider created it.
  /// </summary>
  public class SqlCeHelper
  {
    /// <summary>
    /// A parameter from any other provider is left as it is, with no error.
    /// </summary>
    private static void ConsiderSQLCESetSqlDbTypeOnParam(IDataParameter parameter, SqlDbType dbtype)
    {
      if (parameter is System.Data.SqlServerCe.SqlCeParameter)
        ((System.Data.SqlServerCe.SqlCeParameter)parameter).SqlDbType = dbtype;
    }
    public static void SetSqlDbTypeOnParam(IDataParameter parameter, SqlDbType dbtype)
    {
      if (parameter is SqlParameter)
        ((SqlParameter)parameter).SqlDbType = dbtype;
      else
        ConsiderSQLCESetSqlDbTypeOnParam(parameter, dbtype);
    }

  }
  /// <summary>
  /// Maps byte[]-values to an SqlServer image database column.
  /// </summary>
  public sealed class ByteArrayAsImage : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
  {
    public Type ValueType()
    {
      return typeof(byte[]);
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
      // DbType is set first and SqlDbType after, so on a SqlParameter the later Image type is the
      // one that stands. For a parameter of another provider only DbType Binary applies.
      parameter.DbType = DbType.Binary;
      SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.Image);
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      // A byte array has no string form in this mapper, so any string input is rejected with an
      // exception.
      throw new InvalidOperationException(PersistenceStringRes.sCannotConvertImageToString);
    }

    public override object ColumnToValue(object columnValue)
    {
      // DBNull and null both read back as a null model value. Any other column value is returned
      // as the same object.
      if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
      return columnValue;
    }

    public override bool IsEqual(object value, object columnValue)
    {
      // Compares by content. The column value is first brought through ColumnToValue, so a NULL
      // column is compared as null rather than as DBNull.
      return MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
    }
  }
  /// <summary>
  /// Maps byte[]-values to an SqlServer VARBINARY(MAX) database column.
  /// </summary>
  public sealed class ByteArrayAsVarbinaryMax : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
  {
    public Type ValueType()
    {
      return typeof(byte[]);
    }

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
      // Works like the IMAGE mapper but declares VarBinary on the parameter and VARBINARY(MAX) as
      // the column type.
      SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.VarBinary);
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      // Uses the same message resource as the IMAGE mapper for rejecting string input.
      throw new InvalidOperationException(PersistenceStringRes.sCannotConvertImageToString);
    }

    public override object ColumnToValue(object columnValue)
    {
      if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
      return columnValue;
    }

    public override bool IsEqual(object value, object columnValue)
    {
      return MappingUtils.ByteArraysAreEqual(value, ColumnToValue(columnValue));
    }
  }

  /// <summary>
  /// Maps string-values to an SqlServer TEXT database column.
  /// </summary>
  public sealed class StringAsText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping, ICustomOrderByMapping
  {
    public Type ValueType()
    {
      return typeof(string);
    }

    public string ColumnType(int length)
    {
      return "TEXT";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(string));
      // Only SqlDbType is set, not DbType, so a parameter from another provider keeps whatever
      // type it already has.
      SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.Text);
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      // Text input needs no parsing, so the string takes the same path as a model value, including
      // the type check and the DBNull handling.
      ValueToParameter(value, parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      // The type check runs on the raw column value before the DBNull and null test below.
      EnsureType(columnValue, typeof(string));
      if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
      return columnValue;
    }

    public string GetOrderableColumn(string column)
    {
      // SQL Server does not allow ORDER BY on TEXT columns, so sorting goes through a cast. For a
      // column Notes this returns "CAST(Notes as NVARCHAR(4000))", and only the first 4000
      // characters take part in the sort.
      return string.Format("CAST({0} as NVARCHAR(4000))", column);
    }
  }
  /// <summary>
  /// Maps string-values to an SqlServer NVARCHAR(510) DATABASE COLUMN.
  /// </summary>
  public sealed class StringAsNVarChar510 : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
  {
    public Type ValueType()
    {
      return typeof(string);
    }

    public string ColumnType(int length)
    {
      // The length argument is ignored, so every string mapped this way gets 510 characters
      // whatever length the model gives.
      return "NVARCHAR(510)";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(string));
      SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.NVarChar);
      if (value == null)
        parameter.Value = DBNull.Value;
      else
      {
        parameter.Value = value;
      }
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      ValueToParameter(value, parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      EnsureType(columnValue, typeof(string));
      if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
      return columnValue;
    }
  }
  /// <summary>
  /// Maps string-values to an SqlServer NVARCHAR(MAX) DATABASE COLUMN.
  /// </summary>
  public sealed class StringAsNVarCharMax : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
  {
    public Type ValueType()
    {
      return typeof(string);
    }

    public string ColumnType(int length)
    {
      return "NVARCHAR(MAX)";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(string));
      // Declares the same NVarChar parameter type as the NVARCHAR(510) mapper; the two classes
      // differ only in their column definition.
      SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.NVarChar);
      if (value == null)
        parameter.Value = DBNull.Value;
      else
      {
        parameter.Value = value;
      }
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      ValueToParameter(value, parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      EnsureType(columnValue, typeof(string));
      if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
      return columnValue;
    }
  }

  /// <summary>
  /// Maps string-values to an SqlServer NTEXT database column.
  /// </summary>
  public sealed class StringAsNText : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
  {
    public Type ValueType()
    {
      return typeof(string);
    }
    
    public string ColumnType(int length)
    {
      return "NTEXT";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      return modeledValue;
    }

    public void ValueToParameter(object value, IDataParameter parameter)
    {
      EnsureType(value, typeof(string));
      // NText is declared to match the column. Unlike the TEXT mapper, this class gives no cast
      // for ordering.
      SqlCeHelper.SetSqlDbTypeOnParam(parameter, SqlDbType.NText);
      if (value == null)
        parameter.Value = DBNull.Value;
      else
      {
        parameter.Value = value;
      }
    }

    public void StringToParameter(string value, IDataParameter parameter)
    {
      ValueToParameter(value, parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      EnsureType(columnValue, typeof(string));
      if (DBNull.Value.Equals(columnValue) || columnValue == null) return null;
      return columnValue;
    }
  }
}
